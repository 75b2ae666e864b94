/*
 * On click removes the object. By default it calls PhotonNetwork.Destroy. With DestroyByRpc set, a
 * buffered RPC destroys each local copy and frees its view ID.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class OnClickDestroy : Photon.MonoBehaviour
{
    public bool DestroyByRpc;

    private void OnClick()
    {

        if (!this.DestroyByRpc)
        {
            PhotonNetwork.Destroy(this.gameObject);
        }
        else
        {
            this.photonView.RPC("DestroyRpc", PhotonTargets.AllBuffered);
        }
    }

    [RPC]
    public void DestroyRpc()
    {
        Destroy(this.gameObject);

        PhotonNetwork.UnAllocateViewID(photonView.viewID);
    }
}
