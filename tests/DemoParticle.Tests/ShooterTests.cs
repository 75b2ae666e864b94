/*
 * Builds the shooter scene and lets half a second of frames connect, join a room and create a
 * local and a remote player. It then drives input through EngineHost and checks firing, reloading,
 * damage, respawning, animation states, view serialization, mouse look, collision layers, the GUI
 * labels and clicking. Players are told apart by whether their PhotonViewCont's view is mine.
 * Labels are read back from the strings EngineHost drew, and shots are counted from the clips the
 * rifle's audio played. Each test gets a fresh scene, reset before and after.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The shooter scene as the example builds it, joined to a room, run through the engine stand-in.
public class ShooterTests : IDisposable
{
    /// <summary>
    /// This bone path is shared by the head and arm lookups in the mouse-look test.
    /// </summary>
    const string Chest = "Hip_bone/torso_bone_1/torso_bone_2/";
    readonly NetworkManager manager;
    readonly GameObject local, remote;
    readonly Rifle1 rifle;

    public ShooterTests()
    {
        EngineHost.Reset();
        UnityEngine.Random.seed = 5;
        manager = ShooterScene.Build();
        // Half a second of frames covers connecting, joining and spawning before the players are
        // looked up.
        Run(0.5f);
        local = Player(true);
        remote = Player(false);
        rifle = local.transform.Find(ShooterScene.RiflePath).GetComponent<Rifle1>();
    }

    public void Dispose() { EngineHost.Reset(); }

    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * Program.FramesPerSecond); i++) EngineHost.Frame(1f / Program.FramesPerSecond);
    }

    static GameObject Player(bool mine)
    {
        // SingleOrDefault throws if two views match, so the scene must hold at most one local copy
        // and one remote copy.
        PhotonViewCont p = Object.FindObjectsOfType(typeof(PhotonViewCont)).Cast<PhotonViewCont>().SingleOrDefault(c => c.photonView.isMine == mine);
        return p != null ? p.gameObject : null;
    }

    static int Count<T>() { return Object.FindObjectsOfType(typeof(T)).Length; }
    /// <summary>
    /// Returns the first drawn string with the given start, or null if none was drawn.
    /// </summary>
    static string Label(string start) { return EngineHost.Drawn.FirstOrDefault(l => l.StartsWith(start)); }
    static T Part<T>(GameObject player, string path) { return player.transform.Find(path).GetComponent<T>(); }
    /// <summary>
    /// Substring(13) skips "Time Offset: ", twelve characters plus the space, and leaves the
    /// number.
    /// </summary>
    static int Offset() { return int.Parse(Label("Time Offset:").Substring(13)); }
    Animation Moves() { return local.GetComponent<Animation>(); }
    /// <summary>
    /// Each "shoot" clip played counts as one shot.
    /// </summary>
    int Shots() { return rifle.audio.played.Count(c => c == "shoot"); }

    // Where the main camera shows a world point.
    static void Point(Vector3 world)
    {
        Transform cam = Camera.main.transform;
        // This turns the point into camera space, where l.z is its depth in front of the camera.
        Vector3 l = Quaternion.Inverse(cam.rotation) * (world - cam.position);
        // h is tan 30°, the half-height of the view at depth 1, which fits a 60 degree vertical
        // field of view.
        float h = (float)Math.Tan(Math.PI / 6), aspect = (float)Screen.width / Screen.height;
        // Dividing by depth projects each axis to -1..1, and the code then shifts and scales that
        // to pixels. A point straight ahead, with l.x = l.y = 0, lands at the screen centre.
        Input.mousePosition = new Vector3((l.x / l.z / (h * aspect) + 1) / 2 * Screen.width, (l.y / l.z / h + 1) / 2 * Screen.height, 0);
    }

    static void Click(Vector3 world)
    {
        Point(world);
        Input.SetMouseButton(0, true);
        // The button is held for 0.1 s of frames, so the press is seen before the release.
        Run(0.1f);
        Input.SetMouseButton(0, false);
    }

    [Fact]
    public void ManagerConnectsJoinsAndSpawnsThePlayerAtASpawnPoint()
    {
        Assert.Equal("Status: Joined", Label("Status:"));
        Assert.Equal("Ping: 33", Label("Ping:"));
        // The player stands exactly on the spawn point the manager picked.
        Assert.Equal(manager.Spawn[manager.SpLoc].transform.position, local.transform.position);
        Assert.Equal(2, Count<PhotonViewCont>());
    }

    [Fact]
    public void PhotonViewContTurnsOnTheLocalPartsAndOnlyTheObserverOfTheOtherCopy()
    {
        System.Type[] parts = { typeof(MouseLookBody), typeof(MoveByKeys), typeof(animationContoller), typeof(Health), typeof(PhotonObserver) };
        Assert.All(parts, t => Assert.True(((Behaviour)local.GetComponent(t)).enabled));
        Assert.True(local.GetComponent<CharacterController>().enabled && rifle.isControllable);
        Assert.Same(Part<Camera>(local, "playerCamera"), Camera.main);
        Assert.True(GameObject.Find("CrosshairPrefab").GetComponent<GUITexture>().enabled);
        // On the remote copy, only PhotonObserver, the last entry of parts, stays on.
        Assert.Equal(new[] { false, false, false, false, true }, parts.Select(t => ((Behaviour)remote.GetComponent(t)).enabled));
        Assert.False(Part<Camera>(remote, "playerCamera").enabled || remote.GetComponent<CharacterController>().enabled);
    }

    [Fact]
    public void RifleFiresHitsTheOtherPlayerAndReloadsWithANewClip()
    {
        Object.FindObjectOfType<squareShooter>().enabled = false; // its hit markers would count too
        Input.SetButton("Fire1", true);
        Run(0.5f);
        Input.SetButton("Fire1", false);
        Run(0.1f);
        int shots = Shots();
        // Half a second of held fire is expected to give 3 to 5 shots. The clip and total ammo
        // each drop by that number.
        Assert.InRange(shots, 3, 5);
        Assert.Equal("Clip: " + (30 - shots), Label("Clip:"));
        Assert.Equal("Total Ammo: " + (90 - shots), Label("Total Ammo:"));
        // A hit is a square marker within one unit of the point one unit above the remote player.
        int hits = Object.FindObjectsOfType(typeof(Square)).Count(s => (((Square)s).transform.position - remote.transform.position - Vector3.up).magnitude < 1);
        Assert.InRange(hits, 1, shots);
        // The remote copy's health reads 0 before any hit and loses 20 for each one, so two hits
        // read -40.
        Assert.Equal(-20 * hits, remote.GetComponent<Health>().playHealth);
        // Each shot leaves one cartridge case.
        Assert.Equal(shots, Count<caseDestory>());
        Assert.InRange(Count<hitSparkHandler>(), 1, shots);
        Assert.Contains("Play Slide", rifle.animation.played);
        float spread = rifle.spreadIncrease;
        Assert.InRange(spread, 0.015f * shots - 0.03f, 0.015f * shots); // 0.015 a shot, less 0.038 a second
        Run(0.5f);
        // The spread shrinks again once firing stops.
        Assert.True(rifle.spreadIncrease < spread);

        Input.SetButton("Reload", true);
        Run(0.1f);
        Input.SetButton("Reload", false);
        Assert.True(rifle.reloadState);
        // The clip already reads 30 while reloadState is still true.
        Assert.Equal(30, rifle.currentClipSize);
        Assert.Equal("reload", rifle.audio.played.Last());
        Assert.Null(rifle.transform.Find("rifleClipStatic"));
        // The static clip is gone and exactly one dropped clip has appeared.
        Assert.Equal(1, Count<dCControl>());
        Run(2f);
        // After 2 seconds the reload has ended and a new clip hangs under the rifle.
        Assert.False(rifle.reloadState);
        Assert.NotNull(rifle.transform.Find("RifleClip(Clone)"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TakeDamageLowersTheHealthLabel()
    {
        // The RPC targets all, so the local copy's Health takes it, and 100 less 30 shows 70.
        local.GetPhotonView().RPC("takeDamage", PhotonTargets.All, 30);
        Run(0.1f);
        Assert.Equal("Health: 70", Label("Health:"));
    }

    [Fact]
    public void ReloadStatePlaysTheReloadClipThenTheIdleOne()
    {
        animationContoller anim = local.GetComponent<animationContoller>();
        Input.SetButton("Fire1", true);
        Run(0.2f);
        Input.SetButton("Fire1", false);
        for (int press = 0; press < 2; press++) // a press during the reload that the first one began
        {
            Input.SetButton("Reload", true);
            Run(0.1f);
            Input.SetButton("Reload", false);
            Run(0.1f);
        }
        Input.SetButton("Reload", true);
        Run(0.1f);
        // The state is 1 with Reload1 playing while the reload runs, then 6 with the default
        // cross-fade once it is over.
        Assert.Equal(1, anim.animState);
        Assert.True(Moves().IsPlaying("Reload1"));
        Input.SetButton("Reload", false);
        Run(2.5f);
        Assert.Equal(6, anim.animState);
        Assert.Equal("CrossFade Default", Moves().played.Last());
    }

    [Fact]
    public void ObserverWritesTheLocalPlayerAndARemoteCopyReadsIt()
    {
        float start = local.transform.position.z;
        Input.SetKey(KeyCode.W, true);
        Input.SetAxis("Vertical", 1);
        Run(0.5f);
        // Three values are sent: the position first and the animation state last, as a byte.
        object[] sent = local.GetPhotonView().lastOnSerializeDataSent;
        Assert.Equal(3, sent.Length);
        // Half a second of forward input moves the player between 3.9 and 5.1 units along z.
        Assert.InRange(((Vector3)sent[0]).z - start, 3.9f, 5.1f);
        Assert.Equal((byte)4, sent[2]);
        // A reading stream replays what the local copy wrote, so the remote copy takes the
        // position and state as if they had arrived from another client.
        remote.GetPhotonView().SerializeView(new PhotonStream(false, sent), new PhotonMessageInfo(0, remote.GetPhotonView()));
        Assert.Equal((Vector3)sent[0], remote.transform.position);
        Assert.Equal(4, remote.GetComponent<animationContoller>().animState);
    }

    [Fact]
    public void CrosshairAndShootersReactToFireAndShotsVanishAfterTheirLifetimes()
    {
        Transform cross = GameObject.Find("CrosshairPrefab").transform;
        float size = cross.localScale.x;
        sphereShooter spheres = Object.FindObjectOfType<sphereShooter>();
        squareShooter squares = Object.FindObjectOfType<squareShooter>();
        Input.SetButton("Fire1", true);
        // A single frame of fire already widens both shooters' spread.
        Run(1f / Program.FramesPerSecond);
        Assert.True(spheres.spreadIncrease > 0.4f && squares.spreadIncrease > 0.0015f);
        Run(0.3f);
        Input.SetButton("Fire1", false);
        float peak = cross.localScale.x;
        Assert.True(peak > size);
        // Within 0.3 s the crosshair has grown and exactly one sphere is out.
        Assert.Equal(1, Count<Sphere>());
        // The sphere leaves forward at more than 40 units a second.
        Assert.True(Object.FindObjectOfType<Sphere>().rigidbody.velocity.z > 40);
        Assert.InRange(Count<Square>(), 2, 4); // the rifle's and the square shooter's hit markers
        Run(0.6f);
        // Hit sparks are gone 0.6 s after firing stops, while the crosshair shrinks back.
        Assert.Equal(0, Count<hitSparkHandler>());
        Assert.True(cross.localScale.x < peak);
        Run(2.5f);
        // After another 2.5 s, the cases, spheres and squares have all expired.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Count<caseDestory>(), Count<Sphere>(), Count<Square>() });
        Input.SetButton("Reload", true);
        Run(0.1f);
        Assert.Equal(1, Count<dCControl>());
        Run(15f);
        // The dropped clip expires within 15 seconds.
        Assert.Equal(0, Count<dCControl>());
    }

    [Fact]
    public void MouseLooksTurnWithTheMouseWithinTheirLimits()
    {
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 2);
        Run(1f);
        // The yaw is 15 × 30 = 450 degrees, which wraps to 90. The head stops at its limit of 300,
        // that is -60, and both arms stop at 60.
        Assert.Equal(15 * 30 % 360, local.transform.localEulerAngles.y, 0.5);
        Assert.Equal(300, Part<Transform>(local, Chest + "neck_bone_1/neck_bone_2/head_bone").localEulerAngles.x, 0.5);
        Assert.Equal(60, Part<Transform>(local, Chest + "left_arm_top_bone/left_arm_bone_1").localEulerAngles.z, 0.5);
        Assert.Equal(60, GameObject.Find("ShooterArm").transform.localEulerAngles.x, 0.5);
    }

    public class Touches : MonoBehaviour
    {
        /// <summary>
        /// Counts the collisions that begin on the body this is added to.
        /// </summary>
        public int count;
        void OnCollisionEnter() { count++; }
    }

    [Fact]
    public void BoneCollisionScriptsStopTheirLayersColliding()
    {
        // The bodies sit 3 units apart on x, each with its own bone half a unit above, overlapping
        // it. The bodies are on layers 8, 9 and 0, and every bone is on 8.
        var touches = new[] { 8, 9, 0 }.Select(layer =>
        {
            var body = new GameObject("body");
            body.layer = layer;
            body.transform.position = new Vector3(layer * 3, 20, 0);
            body.AddComponent<BoxCollider>();
            body.AddComponent<Rigidbody>().useGravity = false;
            var bone = new GameObject("bone");
            bone.layer = 8;
            bone.transform.position = new Vector3(layer * 3, 20.5f, 0);
            bone.AddComponent<BoxCollider>();
            return body.AddComponent<Touches>();
        }).ToArray();
        Run(0.1f);
        // Only the layer-0 body touches its bone, so layers 8 and 9 do not collide with layer 8.
        Assert.Equal(new[] { 0, 0, 1 }, touches.Select(t => t.count));
    }

    [Fact]
    public void MapGuiLocksTheCursorShowsTheVersionAndQuitsOnEscape()
    {
        // The cursor is locked as soon as the scene has run.
        Assert.True(Screen.lockCursor);
        Input.SetKey(KeyCode.T, true);
        Run(0.1f);
        // Holding T draws the version text.
        Assert.Contains("ProtoBetaB1", EngineHost.Drawn);
        Input.SetKey(KeyCode.Escape, true);
        Run(0.1f);
        Assert.Equal("Status: Disconnected", Label("Status:"));
        // Escape disconnects and also asks the application to quit.
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ManualViewAppearsAboveTheClickMovesByKeysAndClicksDestroy()
    {
        Click(new Vector3(2, 0, 6));
        GameObject.Find("NetworkHelpers").GetComponent<ManualPhotonViewAllocator>().AllocateManualPhotonView();
        GameObject box = GameObject.Find("ManualBox(Clone)");
        // The manual box appears 5 units above the clicked point.
        Assert.True((new Vector3(2, 5, 6) - box.transform.position).magnitude < 0.01f);
        int id = box.GetPhotonView().viewID;
        // The view id lies between 1000 and 2000 and belongs to this client.
        Assert.True(id > 1000 && id < 2000 && box.GetPhotonView().isMine);
        Input.SetKey(KeyCode.D, true);
        Run(0.5f);
        Input.SetKey(KeyCode.D, false);
        // Half a second of D moves the box from x = 2 to about 7.
        Assert.Equal(7, box.transform.position.x, 1);
        Click(box.transform.position);
        Assert.False(box);
        // Destroying the box frees its view id, so the next allocation returns the same id.
        Assert.Equal(id, PhotonNetwork.AllocateViewID());
        GameObject sceneBox = GameObject.Find("SceneBox");
        Click(sceneBox.transform.position);
        // A click destroys a scene object as well as an instantiated one.
        Assert.False(sceneBox);
    }

    [Fact]
    public void ClickLoadsTheSceneKeepingTheDontDestroyObjectOrOpensTheAddress()
    {
        GameObject button = GameObject.Find("LoadButton");
        OnClickLoadSomething load = button.GetComponent<OnClickLoadSomething>();
        load.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Web;
        load.ResourceToLoad = "http://example.org/";
        Click(button.transform.position);
        // With the Web option the click opens the address instead of loading anything.
        Assert.Equal("http://example.org/", Application.openedURL);
        load.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Scene;
        load.ResourceToLoad = "Lobby";
        Click(button.transform.position);
        Assert.Equal("Lobby", Application.loadedLevelName);
        Assert.Null(GameObject.Find("Map"));
        // Loading the level removes the map but keeps the object kept across loads.
        Assert.NotNull(GameObject.Find("Persistent"));
    }

    [Fact]
    public void PointerLabelsTheViewAndFetchRefreshesTheServerTimeOffset()
    {
        Point(GameObject.Find("SceneBox").transform.position);
        Run(0.1f);
        // Hovering the scene box draws its view id, instance id, level and scene ownership.
        Assert.Contains("ViewID 2 InstID 0 Lvl 0 scene", EngineHost.Drawn);
        int offset = Offset();
        PhotonServer.AdvanceClock(5000);
        Run(0.1f);
        // Advancing the server clock alone leaves the shown offset within 50 ms of before.
        Assert.InRange(Offset() - offset, -50, 50);
        EngineHost.Click("fetch");
        Run(0.1f);
        // Clicking fetch picks up the 5000 ms jump.
        Assert.InRange(Offset() - offset, 4950, 5050);
    }

    // The rules of firing, reloading, respawning, the animation states and damage.

    [Theory]
    [InlineData("empty clip", 0)]
    [InlineData("no ammo left", 0)]
    [InlineData("reloading", 0)]
    [InlineData("cool-down", 1)]
    public void RifleHoldsFire(string why, int expected)
    {
        // Each case blocks fire its own way. The reload case first lowers the clip, because a full
        // clip does not start a reload.
        if (why == "empty clip") rifle.currentClipSize = 0;
        if (why == "no ammo left") rifle.totalAmmo = 0;
        if (why == "cool-down") rifle.bulletCool = 10;
        if (why == "reloading")
        {
            rifle.currentClipSize = 10;
            Input.SetButton("Reload", true);
            Run(0.1f);
        }
        Input.SetButton("Fire1", true);
        Run(1f);
        // Only the cool-down case fires, and only once. Each of the other conditions allows no
        // shot for the whole second.
        Assert.Equal(expected, Shots());
    }

    [Fact]
    public void NoReloadWithAFullClip()
    {
        Input.SetButton("Reload", true);
        Run(0.1f);
        Assert.False(rifle.reloadState);
        // With a full clip nothing plays and the static clip stays attached.
        Assert.Empty(rifle.audio.played);
        Assert.NotNull(rifle.transform.Find("rifleClipStatic"));
    }

    [Fact]
    public void HealthAtZeroRespawnsOnceFiveSecondsLater()
    {
        local.GetPhotonView().RPC("takeDamage", PhotonTargets.All, 100);
        Run(0.1f);
        // Health at zero destroys the local player at once.
        Assert.False(local);
        Run(4.8f);
        Assert.Null(Player(true));
        // The new player appears between 4.9 and 5.1 seconds after death.
        Run(0.2f);
        GameObject again = Player(true);
        Assert.NotNull(again);
        Run(6f);
        // Six more seconds bring no second respawn, and the new player's health is full.
        Assert.Same(again, Player(true));
        Assert.Equal("Health: 100", Label("Health:"));
    }

    [Theory]
    [InlineData(1, 1, 1, 2, "CrossFade Jump")]
    [InlineData(0, 0, 0, 6, "CrossFade Default")]
    [InlineData(0, -1, 1, 3, "Blend walkSide")]
    [InlineData(0, 1, 0, 4, "CrossFade walkForward")]
    [InlineData(0, 0, -1, 5, "CrossFade walkSide")]
    public void AnimationStateFollowsInputOnTheGround(float jump, float vertical, float horizontal, int state, string call)
    {
        // By row: a jump gives 2; no input gives 6; back with side gives 3 as a blend; forward
        // gives 4; side alone gives 5. W is held whenever any axis is nonzero.
        Input.SetAxis("Jump", jump);
        Input.SetAxis("Vertical", vertical);
        Input.SetAxis("Horizontal", horizontal);
        Input.SetKey(KeyCode.W, jump != 0 || vertical != 0 || horizontal != 0);
        Run(0.2f);
        Assert.Equal(state, local.GetComponent<animationContoller>().animState);
        Assert.Equal(call, Moves().played.Last());
    }

    [Theory]
    [InlineData(false, true, 100)]
    [InlineData(true, false, 100)]
    [InlineData(true, true, 80)]
    public void DamageReachesOnlyADamagablePartOfARootWithAView(bool tagged, bool view, int health)
    {
        var target = new GameObject("Target");
        // The target stands 5 units ahead of the local player along z. Its part collider is 3 by 3
        // and raised 1.5, so the one shot meets it.
        target.transform.position = local.transform.position + new Vector3(0, 0, 5);
        Health h = target.AddComponent<Health>();
        if (view) target.AddComponent<PhotonView>().viewID = 3;
        var part = new GameObject("part");
        part.transform.parent = target.transform;
        part.transform.localPosition = new Vector3(0, 1.5f, 0);
        part.AddComponent<BoxCollider>().size = new Vector3(3, 3, 0.5f);
        if (tagged) part.tag = "Damagable";
        Run(0.1f);
        Input.SetButton("Fire1", true);
        // 0.05 s of held fire gives exactly one shot.
        Run(0.05f);
        Assert.Equal(1, Shots());
        // Only a part tagged Damagable under a root with a PhotonView takes the 20 damage.
        // Otherwise health stays at 100.
        Assert.Equal(health, h.playHealth);
        // The remote player's health still reads 0, so the shot reached nothing else.
        Assert.Equal(0, remote.GetComponent<Health>().playHealth);
        Assert.Empty(EngineHost.Exceptions);
    }
}
