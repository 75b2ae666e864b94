using UnityEngine;

public class Inventory : MonoBehaviour
{

	/// <summary>
	/// Just a stored value. Start and Update do nothing with it.
	/// </summary>
	public float WeaponSlot1;

	// Use this for initialization
    void Start()
    {
        
	}

    void Update()
    {
    }
	
	
}
