/*
 * Builds the networked shooter scene in code and returns its NetworkManager. Build places scene
 * objects with Obj and registers prefabs through EngineHost.Prefab. The player prefab made by
 * Player goes into PhotonNetwork.PrefabCache under PlayerPrefab, so networked instantiation can
 * find it by name. The player's local-only scripts start disabled through Off, and OtherClient
 * spawns a copy owned by actor 2 once OnJoinedRoom arrives. Program.Run calls Play before each
 * frame; Play sets buttons, axes and keys from the simulated time and echoes the status label.
 */
using UnityEngine;

// The shooter scene, built in code: the map with the network manager, the player prefab registered
// for networked instantiation, the crosshair, the ground, the networking helpers, two shooters, the
// mouse-look variants and the bone-collision scripts. Another player's copy arrives once the room
// is joined, as that player's instantiation would.
public static class ShooterScene
{
    public const string PlayerPrefab = "Man_1_prefab";
    /// <summary>
    /// The rifle's path below the player root. It must match the bone names and nesting that Player
    /// creates: hip, both torso bones, the left arm's top bone, its two lower bones, the hand, then
    /// the gun.
    /// </summary>
    public const string RiflePath = "Hip_bone/torso_bone_1/torso_bone_2/left_arm_top_bone/left_arm_bone_1/left_arm_bone_1 1/left_hand_bone/gunRiflePrefab";
    /// <summary>
    /// Ten units ahead of the spawns at z 0 and -3; OtherClient turns the copy 180 degrees about y,
    /// so it faces back toward them.
    /// </summary>
    public static readonly Vector3 RemotePosition = new Vector3(0, 0, 10);

    public static NetworkManager Build()
    {
        GameObject map = Obj("Map", null, 0, 0, 0);
        NetworkManager manager = map.AddComponent<NetworkManager>();
        manager.Spawn = new[] { Obj("Spawn 1", null, 0, 0, 0), Obj("Spawn 2", null, 0, 0, -3) };
        map.AddComponent<MapGui>();
        Obj("OtherClient", null, 0, 0, 0, typeof(OtherClient));
        Obj("Ground", null, 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);

        // One hit-marker prefab serves as squareProj for both the player's rifle and the square
        // shooter.
        GameObject hitMarker = Prefab("HitMarker", typeof(Square));
        // This must be registered before anything instantiates PlayerPrefab, because Spawn looks
        // the name up in PrefabCache and logs an error when it is missing.
        PhotonNetwork.PrefabCache[PlayerPrefab] = Player(hitMarker);

        GameObject crosshair = Obj("CrosshairPrefab", null, 0, 0, 0);
        crosshair.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        Off(crosshair.AddComponent<GUITexture>());
        crosshairExpansion expansion = crosshair.AddComponent<crosshairExpansion>();
        expansion.enabled = false;
        expansion.scaleIncrease = 0.001f;
        expansion.crossCool = 0.1f;

        GameObject helpers = Obj("NetworkHelpers", null, 0, 0, 0, typeof(PointedAtGameObjectInfo), typeof(ServerTime));
        ManualPhotonViewAllocator allocator = helpers.AddComponent<ManualPhotonViewAllocator>();
        // The helpers' view id 1 and the scene box's id 2 are set by hand rather than through
        // AllocateViewID, so they are not in the peer's allocated list.
        helpers.GetPhotonView().viewID = 1;
        allocator.Prefab = Prefab("ManualBox", typeof(BoxCollider), typeof(MoveByKeys), typeof(OnClickDestroy));
        Obj("SceneBox", null, -4, 0.5f, 8, typeof(BoxCollider), typeof(OnClickDestroy)).GetPhotonView().viewID = 2;
        OnClickLoadSomething load = Obj("LoadButton", null, 4, 0.5f, 8, typeof(BoxCollider), typeof(OnClickLoadSomething)).GetComponent<OnClickLoadSomething>();
        load.ResourceToLoad = "Lobby";
        Obj("Persistent", null, 0, 0, 0, typeof(TestDontDestroyOnLoad));

        GameObject arm = Obj("ShooterArm", null, 0.3f, 1.2f, 1);
        arm.AddComponent<MouseLookBod3>().axes = MouseLookBod3.RotationAxes.MouseY;
        GameObject spheres = Obj("SphereShooter", null, 0, 0, 0);
        Obj("SphereMuzzle", spheres.transform, 0, 0, 0.5f);
        sphereShooter sphere = spheres.AddComponent<sphereShooter>();
        sphere.hand = Obj("SphereHand", arm.transform, 0, 0, 0.3f);
        // Finds the muzzle child created just above by its name. If either name is changed without
        // the other, Find returns null and .gameObject throws.
        sphere.bulletSpawn = spheres.transform.Find("SphereMuzzle").gameObject;
        sphere.sphereProj = Prefab("SphereProjectile", typeof(Rigidbody), typeof(Sphere));
        GameObject squares = Obj("SquareShooter", null, 0, 0, 0);
        Obj("SquareMuzzle", squares.transform, 0, 0, 0.5f);
        squareShooter square = squares.AddComponent<squareShooter>();
        square.hand = Obj("SquareHand", arm.transform, 0, -0.2f, 0.3f);
        square.bulletSpawn = squares.transform.Find("SquareMuzzle").gameObject;
        square.squareProj = hitMarker;

        Obj("BoneCollision", null, 0, 0, 0, typeof(ignoreBoneCollision), typeof(ignoreBoneCollision2));
        return manager;
    }

    // The player: the bones, camera and rifle that PhotonViewCont, animationContoller, Rifle1 and
    // clipController look up; the parts for the local player only start switched off.
    static GameObject Player(GameObject hitMarker)
    {
        GameObject root = Prefab(PlayerPrefab);
        PhotonView view = root.AddComponent<PhotonView>();
        root.AddComponent<PhotonViewCont>();
        MouseLookBody turn = Off(root.AddComponent<MouseLookBody>());
        turn.minimumY = turn.maximumY = 0;
        Off(root.AddComponent<MoveByKeys>());
        Off(root.AddComponent<animationContoller>());
        Off(root.AddComponent<Health>());
        Off(root.AddComponent<headsUD>());
        Off(root.AddComponent<WeaponSwitch>());
        CharacterController body = root.AddComponent<CharacterController>();
        body.center = new Vector3(0, 1, 0);
        body.radius = 0.4f;
        // CharacterController is a Collider, not a Behaviour, so Off<T> cannot take it and it is
        // disabled by hand.
        body.enabled = false;
        Animation moves = Off(root.AddComponent<Animation>());
        // Five clips given as triples of name, length in seconds and wrap mode; Jump and Reload1
        // play once, and the rest loop.
        Clips(moves, "Default", 1, WrapMode.Loop, "Jump", 0.8f, WrapMode.Once, "walkForward", 1, WrapMode.Loop, "walkSide", 1, WrapMode.Loop, "Reload1", 2, WrapMode.Once);
        view.observed = Off(root.AddComponent<PhotonObserver>());

        GameObject cam = Obj("playerCamera", root.transform, 0, 1.6f, 0.2f);
        cam.tag = "MainCamera";
        Off(cam.AddComponent<Camera>());
        Off(cam.AddComponent<AudioListener>());
        Off(cam.AddComponent<MouseLookBody>()).sensitivityX = 0;

        Transform hip = Obj("Hip_bone", root.transform, 0, 1, 0).transform;
        GameObject hitbox = Obj("hitbox", hip, 0, 0, 0);
        hitbox.tag = "Damagable";
        hitbox.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1.8f, 0.6f);
        Transform chest = Obj("torso_bone_2", Obj("torso_bone_1", hip, 0, 0.2f, 0).transform, 0, 0.2f, 0).transform;
        Transform neck = Obj("neck_bone_2", Obj("neck_bone_1", chest, 0, 0.2f, 0).transform, 0, 0.1f, 0).transform;
        Off(Obj("head_bone", neck, 0, 0.1f, 0).AddComponent<MouseLookBody>()).sensitivityX = 0;
        GameObject leftArm = Obj("left_arm_bone_1", Obj("left_arm_top_bone", chest, 0.3f, 0.1f, 0).transform, 0, -0.1f, 0.2f);
        GameObject rightArm = Obj("Right_arm_bone_1", Obj("right_arm_top_bone", chest, -0.3f, 0.1f, 0).transform, 0, -0.1f, 0.2f);
        foreach (GameObject a in new[] { leftArm, rightArm })
            Off(a.AddComponent<MouseLookBod2>()).axes = MouseLookBod2.RotationAxes.MouseY;
        Transform hand = Obj("left_hand_bone", Obj("left_arm_bone_1 1", leftArm.transform, 0, 0, 0.2f).transform, 0, 0, 0.1f).transform;
        // Puts the hip and everything built under it so far, hitbox, bones and hand included, on
        // layer 8. This runs before the gun is added, so the gun keeps its own layer 9.
        Layer(hip, 8);

        // The gun carries a second PhotonView. Spawn walks views parent first, so the root's view
        // gets the first id and both views share it as instantiationId. On the first remote spawn
        // for actor 2, the root gets 2001 and the gun 2002.
        GameObject gun = Obj("gunRiflePrefab", hand, 0, 0, 0.1f, typeof(PhotonView));
        gun.layer = 9;
        Rifle1 rifle = gun.AddComponent<Rifle1>();
        Clips(gun.AddComponent<Animation>(), "Slide", 0.2f, WrapMode.Once);
        gun.AddComponent<AudioSource>();
        rifle.clipAttach = Obj("clipAttach", gun.transform, 0, -0.1f, 0.1f);
        rifle.bulletSpawn = Obj("bulletSpawn", gun.transform, 0, 0.05f, 0.5f);
        rifle.caseSpawn = Obj("caseSpawn", gun.transform, 0.05f, 0.05f, 0.1f);
        rifle.firePartSpawn = Obj("firePartSpawn", gun.transform, 0, 0.05f, 0.55f);
        GameObject falling = Prefab("FallingClip", typeof(Rigidbody), typeof(dCControl));
        Off(Obj("rifleClipStatic", gun.transform, 0, -0.1f, 0.1f).AddComponent<clipController>()).dynamicClip = falling;
        rifle.clipObject = Prefab("RifleClip");
        rifle.clipObject.AddComponent<clipController>().dynamicClip = falling;
        rifle.squareProj = hitMarker;
        rifle.firePart = Prefab("MuzzleFlash", typeof(hitSparkHandler));
        rifle.bulCase = Prefab("Shell", typeof(Rigidbody));
        rifle.bulCase.AddComponent<caseDestory>().lifeTime = 2;
        rifle.shootSound = new AudioClip { name = "shoot" };
        rifle.reloadSound = new AudioClip { name = "reload" };
        rifle.clipSize = 30;
        rifle.totalAmmo = 90;
        rifle.bulletCool = 0.1f;
        rifle.reloadTime = 2;
        return root;
    }

    // The other client of the room: its player's copy arrives when this client has joined.
    public class OtherClient : MonoBehaviour
    {
        public GameObject copy;
        /// <summary>
        /// PhotonNetwork sends OnJoinedRoom by name to every object with a script, so this runs
        /// once per join; the copy belongs to actor 2 and gets remote view ids.
        /// </summary>
        void OnJoinedRoom() { copy = PhotonNetwork.InstantiateRemote(PlayerPrefab, RemotePosition, Quaternion.Euler(0, 180, 0), 2); }
    }

    static string status;

    // The host's hands in the example's run: fire a burst, reload, walk, hold T, fire again. It also
    // prints the status label whenever it changes.
    public static void Play()
    {
        float t = Time.time;
        string now = EngineHost.Drawn.Find(l => l.StartsWith("Status:"));
        // Prints only when a Status: label exists and differs from the last one printed; the
        // assignment inside the call stores the new label.
        if (now != null && now != status) System.Console.WriteLine("[" + t.ToString("0.00") + " s] " + (status = now));
        // Timeline in simulated seconds: Fire1 is held from 3 to 4 and from 9 to 10, and Reload
        // for 0.2 s at 5. The player walks forward from 6 to 8 through both the Vertical axis and
        // W, and T is held from 8 to 9.
        Input.SetButton("Fire1", t > 3 && t < 4 || t > 9 && t < 10);
        Input.SetButton("Reload", t > 5 && t < 5.2f);
        Input.SetAxis("Vertical", t > 6 && t < 8 ? 1 : 0);
        Input.SetKey(KeyCode.W, t > 6 && t < 8);
        Input.SetKey(KeyCode.T, t > 8 && t < 9);
    }

    static GameObject Obj(string name, Transform parent, float x, float y, float z, params System.Type[] scripts)
    {
        var go = new GameObject(name);
        // With no parent, localPosition is the world position; with a parent it is an offset from
        // it, which is how the bone chain in Player adds up its offsets.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        foreach (System.Type s in scripts) go.AddComponent(s);
        return go;
    }

    static GameObject Prefab(string name, params System.Type[] scripts)
    {
        GameObject go = EngineHost.Prefab(new GameObject(name));
        foreach (System.Type s in scripts) go.AddComponent(s);
        return go;
    }

    static void Layer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; i++) Layer(t.GetChild(i), layer);
    }

    static T Off<T>(T part) where T : Behaviour { part.enabled = false; return part; }

    // Name, length and wrap mode of each clip, in threes.
    static void Clips(Animation animation, params object[] clips)
    {
        // Lengths go through Convert.ToSingle because literals such as 1 and 2 box as int, and
        // unboxing an int straight to float throws InvalidCastException. The arguments must come
        // in whole triples.
        for (int i = 0; i < clips.Length; i += 3)
            animation.AddClip(new AnimationClip { length = System.Convert.ToSingle(clips[i + 1]), wrapMode = (WrapMode)clips[i + 2] }, (string)clips[i]);
    }
}
