/*
 * On Start moves to the hand's position and takes the hand's parent. Each Fire1 press spawns
 * sphereProj at bulletSpawn facing the camera. It then turns the projectile by a fixed tilt plus
 * random spread and pushes it forward with an impulse. Spread decays 1.7 per second and grows 0.5
 * per shot while at most 7.
 */
using UnityEngine;

public class sphereShooter : MonoBehaviour
{
    public GameObject sphereProj;
    public GameObject hand;
    public GameObject bulletSpawn;
    private float sphereProjImpulse = 50f;

    public float randomShootX;
    public float randomShootY;
    public float randomShootZ;
    public float spreadIncrease;



    // Use this for initialization
    void Start()
    {
        transform.position = hand.transform.position;
        // The shooter becomes a sibling of the hand rather than its child.
        transform.parent = hand.transform.parent;
    }

    // Update is called once per frame
    void Update()
    {

        if (spreadIncrease >= 0)
        {
            spreadIncrease -= 1.7f * Time.deltaTime;
        }

        if (Input.GetButtonDown("Fire1"))
        {
            randomShootX = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
            randomShootY = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
            randomShootZ = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
            Debug.Log(spreadIncrease);
            Camera rayHolder = Camera.main;
            GameObject SphereObj = Instantiate(sphereProj, bulletSpawn.transform.position, rayHolder.transform.rotation) as GameObject;
            // Rotate takes degrees around local axes, so spread here is an angle in degrees.
            SphereObj.transform.Rotate(-3f, -2, 0);
            SphereObj.transform.Rotate(randomShootX, randomShootY, randomShootZ);
            // sphereProj needs a Rigidbody. The impulse gives a velocity change of 50 divided by
            // its mass, for example 50 units per second at mass 1.
            SphereObj.rigidbody.AddForce(SphereObj.transform.forward * sphereProjImpulse, ForceMode.Impulse);

            // Ignoring decay, spread can reach about 7.5, since 0.5 is added while it is at most
            // 7.
            if (spreadIncrease <= 7)
            {
                spreadIncrease += 0.5f;
            }
        }

    }
}
