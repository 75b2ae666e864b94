/*
 * Ejects a spent case. On start it gets a random local push and a world spin as instant velocity
 * changes, then it removes itself after lifeTime seconds.
 */
using UnityEngine;

public class caseDestory : MonoBehaviour {
		
		public float lifeTime;
		
		private float randomX;
		private float randomY;
		private float randomZ;
		
		private float randomXRot;
		private float randomYRot;
		private float randomZRot;
	
		void Start() {
	
				randomX = Random.Range(1f,2.5f);
				randomY = Random.Range(0.2f,1.7f);
				randomZ = Random.Range(-1.3f,1.5f);
				
				randomXRot = Random.Range(-70f,70f);
				randomYRot = Random.Range(-70f,70f);
				randomZRot = Random.Range(-70f,70f);
				
				rigidbody.AddRelativeForce(new Vector3(randomX, randomY, randomZ),ForceMode.VelocityChange);
				rigidbody.AddTorque(new Vector3(randomXRot, randomYRot, randomZRot), ForceMode.VelocityChange);
		}
	
		void Update() {
				// lifeTime counts down in seconds, so a value of 0 or less destroys the object on
				// the first Update.
				lifeTime -= 1 * Time.deltaTime;
				
				if(lifeTime <= 0)
				{
						Destroy(this.gameObject);
				}
		}
}
