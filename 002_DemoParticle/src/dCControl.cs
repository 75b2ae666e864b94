/*
 * Shrinks a dropped clip to a fixed scale and destroys it after 15 seconds.
 */
using UnityEngine;

public class dCControl : MonoBehaviour {
		private float lifeSpan = 15;
	
		void Start() {
				transform.localScale = new Vector3(0.03f, 0.06f, 0.04f);
		}
	
		void Update() {
				lifeSpan -= 1 * Time.deltaTime;
				
				if(lifeSpan <= 0)
				{
						Destroy(this.gameObject);
				}
		}
}
