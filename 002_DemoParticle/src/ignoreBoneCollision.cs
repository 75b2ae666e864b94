/*
 * Turns off collisions among objects on layer 8, reapplied every frame.
 */
using UnityEngine;

public class ignoreBoneCollision : MonoBehaviour {
	
		void Start() {
	
		}
	
		void Update() {
				Physics.IgnoreLayerCollision(8,8);
		}
}
