/*
 * Syncs a networked player's position, rotation and animation state through Photon's serialize
 * callback, copying them from the owner to the remote copies.
 */
using UnityEngine;

public class PhotonObserver : MonoBehaviour {
		
		private Vector3 correctPlayerPos;
		private Quaternion correctPlayerRot;
		
		void Start() {
		
		}
	
		void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
		{
				if(stream.isWriting)
				{
					// The reads below must follow this order and these types, or the casts fail.
					stream.SendNext(transform.position);
					stream.SendNext(transform.rotation);
					stream.SendNext(GetComponent<animationContoller>().animState);
				}
				else
				{
					//network player
					
					transform.position = (Vector3)stream.ReceiveNext();
					transform.rotation = (Quaternion)stream.ReceiveNext();
					GetComponent<animationContoller>().animState = (byte)stream.ReceiveNext();
				}
				
		}
}
