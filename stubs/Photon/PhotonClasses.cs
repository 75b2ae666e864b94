// Stands in for the networking library's small classes: Photon.MonoBehaviour (photonView), the
// serialization stream and message info, GameObject.GetPhotonView() and the client's detailed
// states (the project's ConnectionState has no lobby or room steps).
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum PeerState { Uninitialized, Connecting, JoinedLobby, Joining, Joined, Disconnecting, Disconnected }

public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int read;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }

    public void SendNext(object obj) { if (write) data.Add(obj); else Debug.LogError("SendNext on a reading stream"); }
    public object ReceiveNext()
    {
        if (write || read >= data.Count) { Debug.LogError("ReceiveNext past the stream's data"); return null; }
        return data[read++];
    }
    public object[] ToArray() { return data.ToArray(); }
}

public class PhotonMessageInfo
{
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(double timestamp, PhotonView view) { this.timestamp = timestamp; photonView = view; }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
