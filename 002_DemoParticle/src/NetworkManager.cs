/*
 * Connects to Photon using currentVersion as the game version. On joining the lobby it joins a
 * random room and creates a new one if that fails. On entering the room it spawns the player
 * prefab at a random Spawn point. Respawn destroys a player object and arms a five-second timer;
 * Update then spawns one replacement. Instance returns this object, searching the scene if Start
 * has not yet run.
 */
using UnityEngine;

public class NetworkManager : Photon.MonoBehaviour {

    public GameObject[] Spawn;
    public int SpLoc;
    public int SpSize;
    private GameObject Pcamera;
    private float cameraTime;
    public string currentVersion = "ProtoBetaB1";

    private int numPlayers;
    private float spawnTime;
    private bool canSpawn;

    private static NetworkManager _instance;
    public static NetworkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // This lookup only runs when Instance is read before Start has assigned it.
                _instance = (NetworkManager)FindObjectOfType(typeof(NetworkManager));
            }

            return _instance;
        }

    }

    // Use this for initialization
    void Start()
    {
        _instance = this;
        // Spawn must hold at least one entry, because both spawn paths index it with a random
        // value.
        SpSize = Spawn.Length;

        PhotonNetwork.ConnectUsingSettings(currentVersion);
    }

    // Update is called once per frame
    void Update()
    {

        if (cameraTime >= 0)
        {
            cameraTime -= Time.deltaTime;
        }
        // Once spawnTime falls below zero it stops counting, so the value stays just under zero
        // until Respawn sets it again.
        if (spawnTime >= 0)
        {
            spawnTime -= Time.deltaTime;
        }

        // Example: Respawn sets 5; after about 5 seconds of frames spawnTime reaches zero, and one
        // player is spawned because canSpawn is cleared at once.
        if (canSpawn == true && spawnTime <= 0)
        {
            SpLoc = UnityEngine.Random.Range(0, SpSize);
            PhotonNetwork.Instantiate("Man_1_prefab", Spawn[SpLoc].transform.position, Quaternion.identity, 0);
            canSpawn = false;
        }

    }

    void OnGUI()
    {
        GUILayout.Label("Status: " + PhotonNetwork.connectionStateDetailed.ToString());
        GUILayout.Label("Ping: " + PhotonNetwork.networkingPeer.RoundTripTime.ToString());
    }

    void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed()
    {
        PhotonNetwork.CreateRoom(null);
    }

    void OnJoinedRoom()
    {
        SpawnPlayer();
    }

    void SpawnPlayer()
    {
        // The integer Range excludes its upper bound, so SpLoc falls between 0 and SpSize - 1.
        SpLoc = UnityEngine.Random.Range(0, SpSize);
        PhotonNetwork.Instantiate("Man_1_prefab", Spawn[SpLoc].transform.position, Quaternion.identity, 0);
    }

    public void Respawn(GameObject go)
    {
        PhotonNetwork.Destroy(go);
        spawnTime = 5f;
        canSpawn = true;
    }

    void resetCamera()
    {
    }
}
