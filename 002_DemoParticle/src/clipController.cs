/*
 * Watches the parent rifle's reloadState. On the first frame it is true, it spawns dynamicClip at
 * this position with no rotation and destroys itself, so it drops one clip.
 */
using UnityEngine;

public class clipController : MonoBehaviour {
		public GameObject aParent;
		public GameObject dynamicClip;
		
		public bool canSpawn;
		
		private Rifle1 rifleScript;
	
		void Start() {
				aParent = this.gameObject.transform.parent.gameObject;
				rifleScript = aParent.GetComponent<Rifle1>();
				canSpawn = true;
		}
	
		void Update() {
				
				if(rifleScript.reloadState)
				{
						clipSpawn();
						canSpawn = false;
						Destroy(this.gameObject);
				}
		}
		
		void clipSpawn()
		{
				Instantiate (dynamicClip, this.gameObject.transform.position, Quaternion.identity);
		}
}
