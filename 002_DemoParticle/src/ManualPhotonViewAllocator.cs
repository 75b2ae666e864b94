/*
 * Allocates a network view ID locally and broadcasts it by buffered RPC, so every client
 * instantiates Prefab 5 units above the last input hit position and gives that copy the same view
 * ID.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class ManualPhotonViewAllocator : MonoBehaviour
{
    public GameObject Prefab;

    public ManualPhotonViewAllocator()
    {
    }

    public void AllocateManualPhotonView()
    {

        PhotonView pv = this.gameObject.GetPhotonView();
        if (pv == null)
        {
            Debug.LogError("Can't do manual instantiation without PhotonView component.");
            return;
        }

        int viewID = PhotonNetwork.AllocateViewID();
        // AllBuffered keeps the call on the server, so players who join later also create the
        // object.
        pv.RPC("InstantiateRpc", PhotonTargets.AllBuffered, viewID);
    }

    [RPC]
    public void InstantiateRpc(int viewID)
    {

        GameObject res = Instantiate(this.Prefab, InputToEvent.inputHitPos + new Vector3(0, 5, 0), Quaternion.identity) as GameObject;
        res.GetPhotonView().viewID = viewID;

        OnClickDestroy ocd = res.GetComponent<OnClickDestroy>();
        // The prefab must carry OnClickDestroy; this routes its removal through DestroyRpc, which
        // frees the manually allocated ID.
        ocd.DestroyByRpc = true;
    }

}
