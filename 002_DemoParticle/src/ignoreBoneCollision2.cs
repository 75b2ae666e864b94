/*
 * Turns off collisions between layers 9 and 8, at start and every frame.
 */
using UnityEngine;

public class ignoreBoneCollision2 : MonoBehaviour {
	
		void Start() {
				Physics.IgnoreLayerCollision(9,8);
		}
	
		void Update() {
				Physics.IgnoreLayerCollision(9,8);
		}
}
