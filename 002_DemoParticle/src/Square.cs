using UnityEngine;

public class Square : MonoBehaviour
{
    public float squareLifeSpan = 3f;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down in seconds. The object destroys itself after 3 s by default.
        squareLifeSpan -= 1f * Time.deltaTime;
        if(squareLifeSpan <= 0f)
        {
            Destroy(this.gameObject);
        }
    }
}
