using UnityEngine;

public class Sphere : MonoBehaviour
{
    public float sphereLifeSpan = 3f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Counts down in seconds. The object destroys itself after 3 s by default.
        sphereLifeSpan -= 1f * Time.deltaTime;
        if (sphereLifeSpan <= 0f)
        {
            Destroy(this.gameObject);
        }
    }
}
