/*
 * Sets up a spawned player according to its Photon ownership. On the owner's machine it switches
 * on the input, camera, weapon, health and crosshair scripts, while every copy gets PhotonObserver
 * so that state still streams. It finds the bone-mounted parts by fixed hierarchy paths and the
 * crosshair by scene name, so renaming any of them breaks startup.
 */
using UnityEngine;

public class PhotonViewCont : Photon.MonoBehaviour {
		private GameObject Player;
		private GameObject playCamera;
		private GameObject head;
		private GameObject leftArm;
		private GameObject rightArm;
		private GameObject Rifle;
		private GameObject RifleClip;
		private GameObject Crosshair;
	
		void Start() {
				
				// Each path must exist under this object; otherwise Find returns null and reading
				// .gameObject throws.
				playCamera = transform.Find("playerCamera").gameObject;
				head = transform.Find("Hip_bone/torso_bone_1/torso_bone_2/neck_bone_1/neck_bone_2/head_bone").gameObject;
				leftArm = transform.Find("Hip_bone/torso_bone_1/torso_bone_2/left_arm_top_bone/left_arm_bone_1").gameObject;
				rightArm = transform.Find("Hip_bone/torso_bone_1/torso_bone_2/right_arm_top_bone/Right_arm_bone_1").gameObject;
				Rifle = transform.Find("Hip_bone/torso_bone_1/torso_bone_2/left_arm_top_bone/left_arm_bone_1/left_arm_bone_1 1/left_hand_bone/gunRiflePrefab").gameObject;
				RifleClip = transform.Find("Hip_bone/torso_bone_1/torso_bone_2/left_arm_top_bone/left_arm_bone_1/left_arm_bone_1 1/left_hand_bone/gunRiflePrefab/rifleClipStatic").gameObject;
				Crosshair = GameObject.Find ("CrosshairPrefab");
						
				if(photonView.isMine)
				{
						GetComponent<MouseLookBody>().enabled = true;
						GetComponent<MoveByKeys>().enabled = true;
						GetComponent<animationContoller>().enabled = true;
						// The flag is set as well as the component being enabled, because
						// animationContoller reads it to decide whether to take key input and to
						// look up the rifle in its Start.
						GetComponent<animationContoller>().isControllable = true;
						Rifle.GetComponent<Rifle1>().isControllable = true;
						GetComponent<Health>().enabled = true;
						GetComponent<headsUD>().enabled = true;
						GetComponent<WeaponSwitch>().enabled = true;
						
						GetComponent<CharacterController>().enabled = true;
						GetComponent<Animation>().enabled = true;
						
						playCamera.GetComponent<MouseLookBody>().enabled = true;
						playCamera.GetComponent<AudioListener>().enabled = true;
						playCamera.GetComponent<Camera>().enabled = true;
						
						head.GetComponent<MouseLookBody>().enabled = true;
						leftArm.GetComponent<MouseLookBod2>().enabled = true;
						rightArm.GetComponent<MouseLookBod2>().enabled = true;
						RifleClip.GetComponent<clipController>().enabled = true;
						Crosshair.GetComponent<GUITexture>().enabled = true;
						Crosshair.GetComponent<crosshairExpansion>().enabled = true;
						
						GetComponent<PhotonObserver>().enabled = true;
				} else {
						GetComponent<PhotonObserver>().enabled = true;
				}
		}
	
		void Update() {

		}
}
