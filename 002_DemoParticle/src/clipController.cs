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
				Instantiate (dynamicClip, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z), Quaternion.identity);
		}
}
