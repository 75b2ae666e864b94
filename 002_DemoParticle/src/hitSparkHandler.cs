using UnityEngine;

public class hitSparkHandler : MonoBehaviour 
    {
    /// <summary>
    /// Destroyed half a second after it appears.
    /// </summary>
    private float lifeSpan = 0.5f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        lifeSpan -= 1f * Time.deltaTime;
        if (lifeSpan <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
