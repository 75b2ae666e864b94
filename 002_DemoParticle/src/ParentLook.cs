/*
 * Holds a Parent reference set in the Inspector; Start and Update do nothing.
 */
using UnityEngine;

public class ParentLook : MonoBehaviour {
		public GameObject Parent;
	
		void Start() {
	
		}
	
		void Update() {
	
		}
}
