/*
 * Update and OnGUI are empty; PhotonViewCont enables this only for the owning player.
 */
using UnityEngine;

public class headsUD : MonoBehaviour {
		void Update() {
		}
		void OnGUI(){
		}
}
