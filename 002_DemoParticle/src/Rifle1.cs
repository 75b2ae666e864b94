/*
 * Runs a hitscan rifle for the instance with isControllable set. Update counts down reload and
 * fire cooldown, shrinks spread, starts reloads and fires while clip, total ammo and cooldown
 * allow. Each shot sends the shoot RPC to all clients for the slide animation, casing, muzzle
 * effect and sound. It then raycasts from bulletSpawn along the camera's forward direction plus
 * spread. A hit on an object tagged Damagable sends takeDamage to its root PhotonView. With
 * isControllable false, Update and OnGUI do nothing and only the shoot RPC plays effects.
 */
using UnityEngine;
using System.Linq;

public class Rifle1 : Photon.MonoBehaviour
{
    public GameObject squareProj;
    public GameObject firePart;
    public GameObject firePartSpawn;
    public GameObject bulletSpawn;
    public GameObject caseSpawn;
    public GameObject bulCase;
    public GameObject clipObject;
    public GameObject clipAttach;

    public GameObject Player;

    public int Damage = 20;

    public float randomShootX;
    public float randomShootY;
    public float randomShootZ;
    public float spreadIncrease;
    public float bulletCool;
    public float reloadTime;

    public bool isControllable;
    public bool fireState;
    public bool Hits;

    public AudioClip shootSound;
    public AudioClip reloadSound;

    private float rTimeLeft;
    public int totalAmmo;
    private string totalAmmoStr;
    private bool clipCanSpawn;

    public int clipSize;
    public int currentClipSize;
    private string curClipSizeStr;

    public bool reloadState;
    private float coolRemain;

    public PhotonView pv;

    // Use this for initialization
    void Start()
    {
        pv = GetComponent<PhotonView>();
        Player = GameObject.Find("Man_1_prefab");
        if (isControllable)
        {
            // Only the clip starts full; totalAmmo keeps its set value.
            currentClipSize = clipSize;
            clipCanSpawn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (isControllable)
        {
            if (reloadState)
            {
                // While reloading the timer counts down, and clipCanSpawn is armed so one clip
                // model appears when the timer ends.
                rTimeLeft -= 1f * Time.deltaTime;
                clipCanSpawn = true;
            }
            // rTimeLeft starts at zero, so before any reload this branch runs every frame.
            // clipCanSpawn stays false then, so no clip spawns.
            if (rTimeLeft <= 0f)
            {
                reloadState = false;
                // Example: with reloadTime 2, about 2 seconds after Reload the clip is created at
                // clipAttach and parented to the rifle once.
                if (clipCanSpawn == true && totalAmmo != 0)
                {
                    GameObject clipSpawn = Instantiate(clipObject, clipAttach.transform.position, clipAttach.transform.rotation) as GameObject;
                    clipSpawn.transform.parent = gameObject.transform;
                    clipCanSpawn = false;
                }
            }
            // Spread shrinks faster while reloading. Since the check comes before the subtraction,
            // it can dip slightly below zero. Example: 0.12 reaches zero in about 3.2 seconds when
            // not reloading.
            if (spreadIncrease >= 0f)
            {
                if (reloadState == true)
                {
                    spreadIncrease -= 0.06f * Time.deltaTime;
                }

                if (reloadState == false)
                {
                    spreadIncrease -= 0.038f * Time.deltaTime;
                }
            }
            if (coolRemain >= 0)
            {
                coolRemain -= Time.deltaTime;
            }

            // A reload starts only when none is running and the clip is not full.
            if (Input.GetButtonDown("Reload") && reloadState == false && currentClipSize != clipSize)
            {
                reloadState = true;
                audio.clip = reloadSound;
                audio.Play();
                // The clip refills at once without drawing on totalAmmo, but reloadState blocks
                // firing until the timer runs out.
                reload();
            }

            // Holding Fire1 fires automatically, one shot per bulletCool seconds.
            if (currentClipSize > 0 && reloadState == false && Input.GetButton("Fire1") && coolRemain <= 0 && totalAmmo > 0)
            {

                randomShootX = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
                randomShootY = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
                randomShootZ = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
                Camera rayHolder = Camera.main;
                RaycastHit hit;
                Vector3 bulletDir = rayHolder.transform.forward;
                // Fixed offsets plus random spread are added straight to the direction components.
                // Example: forward (0,0,1) with zero spread gives (-0.015, 0.03, 0.97), which the
                // Ray normalizes.
                Vector3 bulletToShoot = new Vector3(bulletDir.x - 0.015f + randomShootX, bulletDir.y + 0.03f + randomShootY, bulletDir.z - 0.03f + randomShootZ);
                Ray bulletVisualizationRay = new Ray(bulletSpawn.transform.position, bulletToShoot);
                coolRemain = bulletCool;
                // The target includes this client, so local effects play through the same RPC.
                pv.RPC("shoot", PhotonTargets.All);
                if (Physics.Raycast(bulletVisualizationRay, out hit, 999f))
                {
                    Instantiate(squareProj, hit.point, Quaternion.identity);
                    if (hit.collider.gameObject.tag == "Damagable")
                    {
                        // Using the collider's root lets a hit on any tagged child part reach the
                        // PhotonView on the player's root object.
                        GameObject tmpplayer = hit.collider.transform.root.gameObject;
                        if (tmpplayer != null)
                        {
                            PhotonView hitObject = tmpplayer.GetComponent<PhotonView>();
                            if (hitObject != null)
                            {

                                hitObject.RPC("takeDamage", PhotonTargets.All, Damage);
                            }
                        }
                    }
                }
                currentClipSize--;
                totalAmmo--;

                // Ignoring decay, spread rises by 0.015 per shot. It is added while the value is
                // at most 0.12, so it peaks near 0.135.
                if (spreadIncrease <= 0.12f)
                {
                    spreadIncrease += 0.015f;
                }

            }
        }
    }
    void reload()
    {
        if (isControllable)
        {
            currentClipSize = clipSize;
            rTimeLeft = reloadTime;
        }
    }
    [RPC]
    void shoot()
    {
        animation["Slide"].speed = 1.5f;
        animation.Play("Slide");
        Instantiate(bulCase, caseSpawn.transform.position, caseSpawn.transform.rotation);
        Instantiate(firePart, firePartSpawn.transform.position, firePartSpawn.transform.rotation);
        audio.clip = shootSound;
        audio.Play();
    }




    void OnGUI()
    {
        if (isControllable)
        {
            // The strings are rebuilt on every OnGUI call.
            totalAmmoStr = totalAmmo.ToString();


            curClipSizeStr = currentClipSize.ToString();
            GUI.Label(new Rect(24, Screen.height - 32, 132, 132), "Total Ammo: " + totalAmmoStr);
            GUI.Label(new Rect(24, Screen.height - 64, 132, 132), "Clip: " + curClipSizeStr);
        }
    }

}
