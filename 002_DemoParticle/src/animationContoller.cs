/*
 * Picks a one-byte animation state from the local player's keys and plays the matching clips. The
 * state is public and synced by PhotonObserver, so remote copies run the same playback from the
 * values they receive.
 */
using UnityEngine;

public class animationContoller : MonoBehaviour {
		
		private bool relAnSt;
	
		/// <summary>
		/// 1 reload, 2 jump, 3 diagonal walk, 4 forward or back, 5 sideways, 6 idle.
		/// </summary>
		public byte animState;		// the animation state, moving acros the network
		public bool isControllable;
		private bool Groundstate;
		
		private GameObject weapon1;
		
		private Rifle1 rifleScript;
	
		void Start() {
				relAnSt = true;

				// isControllable must already be true when Start runs for the rifle lookup to
				// happen. Update only uses rifleScript under the same flag.
				if(isControllable)
				{
						weapon1 = transform.Find("Hip_bone/torso_bone_1/torso_bone_2/left_arm_top_bone/left_arm_bone_1/left_arm_bone_1 1/left_hand_bone/gunRiflePrefab").gameObject;
						rifleScript = weapon1.GetComponent<Rifle1>();
						
						// Layer 1 lets the reload play over the walk and idle clips on layer 0.
						animation["Reload1"].layer = 1;
				}
		}
	
		/// <summary>
		/// Any collision counts as landing; the jump branch clears the flag so the jump does not
		/// retrigger in mid-air.
		/// </summary>
		void OnCollisionEnter() { Groundstate = true; }
		
		void Update() {
				
				if(isControllable)
				{
						// In the frame the key is pressed, the movement branches are skipped by
						// their GetButtonDown test, so state 1 survives that frame. On later
						// frames, movement or idle replaces it.
						if(Input.GetButtonDown("Reload") && rifleScript.reloadState)
						{
								animState = 1;
						}
						if(Groundstate)
						{
								/* note animations 
								 * movement low priority to animations
								 * passive/no movement high priority to movement
								 * weapon low priority to movement and animations
								 */
								if(Input.GetAxis("Jump") > 0)
								{
										animState = 2;
										Groundstate = false;
								} else if (!Input.anyKey)
								{
										animState = 6;
								} else if(Input.GetAxis("Vertical") > 0 && Input.GetAxis("Horizontal") > 0 
								&& !Input.GetButtonDown("Reload")) {
										animState = 3;
								} else if (Input.GetAxis("Vertical") < 0 && Input.GetAxis("Horizontal") > 0
								&& !Input.GetButtonDown("Reload")) {
										animState = 3;
								} else if (Input.GetAxis("Vertical") > 0 && Input.GetAxis("Horizontal") < 0
								&& !Input.GetButtonDown("Reload")) {
										animState = 3;
								} else if (Input.GetAxis("Vertical") < 0 && Input.GetAxis("Horizontal") < 0
								&& !Input.GetButtonDown("Reload")) {
										animState = 3;
								} else if (Input.GetAxis("Vertical") > 0
								&& !Input.GetButtonDown("Reload")) {
										animState = 4;
								} else if (Input.GetAxis("Vertical") < 0
								&& !Input.GetButtonDown("Reload")) {
										animState = 4;
								} else if (Input.GetAxis("Horizontal") > 0
								&& !Input.GetButtonDown("Reload")) {
										animState = 5;
								} else if (Input.GetAxis("Horizontal") < 0
								&& !Input.GetButtonDown("Reload")) {
										animState = 5;	
								}
						}
				}
				// listener to rifle file
				
				if(animState == 1 && relAnSt)
				{
						animation.CrossFade("Reload1");
				}
				
				if(animState == 2)
				{
						animation.CrossFade("Jump");
				}
				
				if(animState == 3)
				{
						animation["walkForward"].speed = 3;
						animation.CrossFade("walkForward");
						animation["walkSide"].speed = 6;
						animation.Blend("walkSide");
				}
				if(animState == 4)
				{
						animation["walkForward"].speed = 3;
						animation.CrossFade("walkForward");
				}
				if(animState == 5)
				{
						animation["walkSide"].speed = 6;
						animation.CrossFade("walkSide");
				}
				// Idle waits for the reload clip to finish before fading to Default.
				if(animState == 6 && !animation["Reload1"].enabled)
				{
						animation.CrossFade("Default");
				}
				if(animState == 6 && !relAnSt)
				{
						relAnSt = true;
				}
		}
}
