/*
 * Tracks hit points: 100 at start, lowered by the takeDamage RPC with no floor, drawn at the
 * bottom right, and passed to NetworkManager.Respawn every frame while at or below zero.
 */
using UnityEngine;

public class Health : MonoBehaviour
{		
		public bool Hit;
		public int playHealth;
		public GameObject Rifle;
		public GameObject Manager;
		
		void Start()
		{
				Manager = GameObject.Find("Map");
				playHealth = 100;
		}
		
		void Update()
		{
				if(playHealth <= 0)
				{
						NetworkManager.Instance.Respawn(this.gameObject);
				}
		}
		
		void OnGUI()
		{
				GUI.Label(new Rect(Screen.width - 80, Screen.height - 32, 132,132), "Health: " + playHealth.ToString());
		}
		
		[RPC]
		void takeDamage(int dam)
		{
				playHealth -= dam;
		}
}
