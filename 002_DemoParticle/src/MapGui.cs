using UnityEngine;

public class MapGui : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
        // Hides the cursor and locks it to the screen centre.
        Screen.lockCursor = true;
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKey(KeyCode.Escape))
        {
            PhotonNetwork.Disconnect();
            Application.Quit();
            
        }
	}

    void OnGUI()
    {
        if (Input.GetKey(KeyCode.T))
        {
            // Needs a NetworkManager on this same GameObject.
            GUI.Label(new Rect(Screen.width - 90, 10, 132, 132), GetComponent<NetworkManager>().currentVersion);
        }
    }
}
