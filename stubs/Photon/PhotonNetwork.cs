// Stands in for the networking library's PhotonNetwork, its client peer and the hidden object that
// services it each frame: connecting, the lobby, rooms, networked instantiation, view ids and the
// send ticks of OnPhotonSerializeView. Callbacks go by name to every script, as the library sends them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class NetworkingPeer
{
    public int RoundTripTime;
    int serverTimeOffset;
    internal PeerState state = PeerState.Uninitialized;
    internal string version;
    internal PhotonRoom room;
    internal int actorNr = -1, remoteIds;
    internal readonly List<int> allocated = new List<int>();
    readonly List<KeyValuePair<float, Action>> requests = new List<KeyValuePair<float, Action>>();

    public int ServerTimeInMilliSeconds { get { return Environment.TickCount + serverTimeOffset; } }

    // A request reaches the server now; its answer comes back at the next service call.
    internal void Request(Action answer) { requests.Add(new KeyValuePair<float, Action>(Time.time, answer)); }

    internal void Service()
    {
        var due = requests.ToArray();
        requests.Clear();
        foreach (var r in due)
        {
            // Round trip time here is simulated time from the request to the next service call,
            // unlike the library, which measures the real network.
            RoundTripTime = (int)Math.Round((Time.time - r.Key) * 1000);
            r.Value();
        }
    }

    internal void SyncTime() { serverTimeOffset = PhotonServer.Now - Environment.TickCount; }

    internal void Enter(PhotonRoom r)
    {
        room = r;
        actorNr = r.Join();
        state = PeerState.Joined;
    }

    internal void Leave()
    {
        if (room != null) PhotonServer.Leave(room, actorNr);
        room = null;
        actorNr = -1;
    }
}

public class PhotonHandler : MonoBehaviour
{
    internal NetworkingPeer peer;
    float sinceSend;

    void Update()
    {
        peer.Service();
        if (peer.room == null || (sinceSend += Time.deltaTime) < 1f / PhotonNetwork.sendRateOnSerialize) return;
        sinceSend = 0;
        foreach (PhotonView v in FindObjectsOfType(typeof(PhotonView)))
            if (v.isMine) v.SerializeView(new PhotonStream(true, null), new PhotonMessageInfo(peer.ServerTimeInMilliSeconds / 1000.0, v));
    }
}

public static class PhotonNetwork
{
    public const int MAX_VIEW_IDS = 1000;
    public static int sendRateOnSerialize = 10;
    // The prefabs by name, as the engine's resources folder holds them; the host fills it.
    public static readonly Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();
    static PhotonHandler handler;

    // The client of this world; when its world is gone the server drops the old connection.
    public static NetworkingPeer networkingPeer
    {
        get
        {
            if (!handler)
            {
                if (!ReferenceEquals(handler, null)) handler.peer.Leave();
                var go = new GameObject("PhotonMono");
                Object.DontDestroyOnLoad(go);
                handler = go.AddComponent<PhotonHandler>();
                handler.peer = new NetworkingPeer();
            }
            return handler.peer;
        }
    }

    public static PeerState connectionStateDetailed { get { return networkingPeer.state; } }
    public static bool isMasterClient { get { NetworkingPeer p = networkingPeer; return p.room != null && p.room.masterActor == p.actorNr; } }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        NetworkingPeer p = networkingPeer;
        if (p.state != PeerState.Uninitialized && p.state != PeerState.Disconnected) return false;
        p.version = gameVersion;
        p.state = PeerState.Connecting;
        p.Request(() => { p.SyncTime(); p.state = PeerState.JoinedLobby; SendMonoMessage("OnJoinedLobby"); });
        return true;
    }

    public static void JoinRandomRoom()
    {
        NetworkingPeer p = networkingPeer;
        p.state = PeerState.Joining;
        p.Request(() =>
        {
            PhotonRoom room = PhotonServer.JoinRandom(p.version);
            if (room == null) { p.state = PeerState.JoinedLobby; SendMonoMessage("OnPhotonRandomJoinFailed"); return; }
            p.Enter(room);
            SendMonoMessage("OnJoinedRoom");
        });
    }

    public static void CreateRoom(string roomName)
    {
        NetworkingPeer p = networkingPeer;
        p.state = PeerState.Joining;
        p.Request(() =>
        {
            PhotonRoom room = PhotonServer.Create(roomName, p.version);
            if (room == null) { p.state = PeerState.JoinedLobby; SendMonoMessage("OnPhotonCreateRoomFailed"); return; }
            p.Enter(room);
            SendMonoMessage("OnCreatedRoom");
            SendMonoMessage("OnJoinedRoom");
        });
    }

    public static void Disconnect()
    {
        NetworkingPeer p = networkingPeer;
        if (p.state == PeerState.Uninitialized || p.state == PeerState.Disconnecting || p.state == PeerState.Disconnected) return;
        p.state = PeerState.Disconnecting;
        p.Request(() => { p.Leave(); p.state = PeerState.Disconnected; SendMonoMessage("OnDisconnectedFromPhoton"); });
    }

    public static void FetchServerTimestamp() { networkingPeer.Request(networkingPeer.SyncTime); }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // The group argument is ignored in this stub; in the library it is the interest group the
        // instantiation is sent in.
        return Spawn(prefabName, position, rotation, networkingPeer.actorNr);
    }

    // The host places a copy owned by another player, as that player's instantiation arriving would.
    public static GameObject InstantiateRemote(string prefabName, Vector3 position, Quaternion rotation, int actorNr)
    {
        return Spawn(prefabName, position, rotation, actorNr);
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int actor)
    {
        GameObject prefab;
        NetworkingPeer p = networkingPeer;
        if (p.room == null || !PrefabCache.TryGetValue(prefabName, out prefab) || !prefab)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + " (not in a room, or no such prefab)");
            return null;
        }
        var go = (GameObject)Object.Instantiate(prefab, position, rotation);
        int first = 0;
        foreach (PhotonView v in Views(go.transform, new List<PhotonView>()))
        {
            // Remote copies get ids made up here from the owner's actor number and a running
            // count; in the library a copy takes the ids sent by the client that instantiated it.
            v.viewID = actor == p.actorNr ? AllocateViewID() : actor * MAX_VIEW_IDS + ++p.remoteIds;
            if (first == 0) first = v.viewID;
            v.instantiationId = first;
        }
        return go;
    }

    // Only the owner, or the master client for the scene's objects, may destroy them.
    public static void Destroy(GameObject go)
    {
        NetworkingPeer p = networkingPeer;
        List<PhotonView> views = Views(go.transform, new List<PhotonView>());
        if (views.Count > 0 && !views[0].isMine)
        {
            Debug.LogError("Can't destroy " + go.name + ": not owned by this client");
            return;
        }
        foreach (PhotonView v in views)
        {
            p.allocated.Remove(v.viewID);
            if (p.room != null) p.room.buffered.RemoveAll(b => (int)b[0] == v.viewID);
        }
        // Only this client's object is removed; the library also sends the destroy to the other
        // clients in the room.
        Object.Destroy(go);
    }

    public static int AllocateViewID()
    {
        NetworkingPeer p = networkingPeer;
        for (int sub = 1; sub < MAX_VIEW_IDS; sub++)
        {
            int id = p.actorNr * MAX_VIEW_IDS + sub;
            if (!p.allocated.Contains(id)) { p.allocated.Add(id); return id; }
        }
        throw new InvalidOperationException("No view id left");
    }

    public static void UnAllocateViewID(int viewID) { networkingPeer.allocated.Remove(viewID); }

    static List<PhotonView> Views(Transform t, List<PhotonView> list)
    {
        PhotonView v = t.GetComponent<PhotonView>();
        if (v != null) list.Add(v);
        for (int i = 0; i < t.childCount; i++) Views(t.GetChild(i), list);
        return list;
    }

    static void SendMonoMessage(string method)
    {
        var targets = new List<GameObject>();
        foreach (MonoBehaviour mb in Object.FindObjectsOfType(typeof(MonoBehaviour)))
            if (!targets.Contains(mb.gameObject)) targets.Add(mb.gameObject);
        foreach (GameObject go in targets) if (go) go.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
    }
}
