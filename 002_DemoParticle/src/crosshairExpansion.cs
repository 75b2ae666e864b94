using UnityEngine;

public class crosshairExpansion : MonoBehaviour {

	//declare clone weapon (used to call rifle script)
	GameObject weapon1;
	Rifle1 rifleScript;

	//values declared are used to control how much the cross expands
	public float sizeStep;
	public float scaleIncrease = .000001f;//increment at which the scale of the cross shrinks/grows
	public float timeCounter;

	//used for the cool down of the cross expansion
	public float crossCool;					//cross expansion cool down is initialized based on this value
	float coolRemain;						//counter that counts the cool down of the cross

	// Use this for initialization
	void Start () {
		weapon1 = GameObject.Find ("gunRiflePrefab");//finding the rifle weapon in the scene
		rifleScript = weapon1.GetComponent<Rifle1> ();//getting the Rifle 1 script
	}

	// Update is called once per frame
	void Update () {
		if (!rifleScript.reloadState && rifleScript.currentClipSize > 0 && rifleScript.totalAmmo > 0) {
			if(coolRemain >= 0){
				coolRemain -= Time.deltaTime;
			
			}
			if (Input.GetButton("Fire1") && coolRemain <= 0) {//expands the crosshair if the fire button is being held down
				if (transform.localScale != new Vector3 (.015f, .015f, 1)) {//as long as the cross is not at the max size it will increase in size
					transform.localScale = transform.localScale + new Vector3 (scaleIncrease, scaleIncrease, 0);
				}
				coolRemain = crossCool;
			}
		}
		CutSize ();
	}

	void CutSize(){
		if (timeCounter >= 0) {
			timeCounter += 1 * (Time.deltaTime * 4.5f);
		}
		if (timeCounter >= 1) {
			timeCounter = 0;
			if(transform.localScale != new Vector3(0,0,1)){//as long as the cross is not at the min size it will decrease in size
				transform.localScale = transform.localScale - new Vector3(scaleIncrease,scaleIncrease,0);
			}//end size decrease if statement
		}//end timeCounter
	}//end CutSize
}
