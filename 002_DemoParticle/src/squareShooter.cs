/*
 * On Start moves to the hand's position and takes the hand's parent. Each Fire1 press casts a ray
 * up to 100 units from bulletSpawn along the camera's forward direction plus fixed offsets and
 * random spread. On a hit it logs the object's name and places squareProj at the hit point. Spread
 * decays 0.0082 per second and grows 0.002 per shot while at most 0.04.
 */
using UnityEngine;

public class squareShooter : MonoBehaviour
{
    public GameObject squareProj;
    public GameObject hand;
    public GameObject bulletSpawn;

    public float randomShootX;
    public float randomShootY;
    public float randomShootZ;
    public float spreadIncrease;


    // Use this for initialization
    void Start()
    {
        transform.position = hand.transform.position;
        transform.parent = hand.transform.parent;
    }

    // Update is called once per frame
    void Update()
    {

        if (spreadIncrease >= 0)
        {
            // Example: a peak of 0.042 decays to zero in about 5 seconds. The check comes before
            // the subtraction, so it can end slightly below zero.
            spreadIncrease -= 0.0082f*Time.deltaTime;
        }

        if (Input.GetButtonDown("Fire1"))
        {

            randomShootX = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
            randomShootY = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
            randomShootZ = UnityEngine.Random.Range(-spreadIncrease, spreadIncrease);
            Debug.Log(spreadIncrease);
            Camera rayHolder = Camera.main;
            RaycastHit hit;
            Vector3 bulletDir = rayHolder.transform.forward;
            // Offsets are added to the direction components, not applied as angles; the Ray
            // normalizes the result.
            Vector3 bulletToShoot = new Vector3(bulletDir.x - 0.015f + randomShootX, bulletDir.y + 0.03f + randomShootY, bulletDir.z - 0.03f + randomShootZ);
            Ray bulletVisualizationRay = new Ray(bulletSpawn.transform.position, bulletToShoot);
            if (Physics.Raycast(bulletVisualizationRay, out hit, 100))
            {
                GameObject hitSpot = hit.collider.gameObject;             


                Debug.Log(hitSpot.name);
                Instantiate(squareProj, hit.point, Quaternion.identity);
            }

            // Ignoring decay, the largest reachable spread is about 0.042.
            if (spreadIncrease <= 0.04f)
            {
                spreadIncrease += 0.002f;
            }

        }


    }
}
