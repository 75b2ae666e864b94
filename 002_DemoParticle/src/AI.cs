using UnityEngine;

// Steers its entity: each frame it moves toward targetPosition by the seeking weight, aiWeights[0].
public class AI : MonoBehaviour
{
    public Vector2 targetPosition;
    public float[] aiWeights = new float[1];
    public float speed = 1f;

    void Update()
    {
        steeringOut steering = seek();
        transform.position += (Vector3)(steering.velocity * Time.deltaTime);
        transform.rotation = steering.rotation;
    }

    steeringOut seek()
    {
        steeringOut result;
        Vector2 toTarget = targetPosition - (Vector2)transform.position;
        float step = speed * aiWeights[0];
        // Stops on the target rather than stepping past it.
        if (step * Time.deltaTime > toTarget.magnitude)
        {
            step = Time.deltaTime > 0 ? toTarget.magnitude / Time.deltaTime : 0;
        }
        result.velocity = toTarget.normalized * step;
        result.rotation = result.velocity.magnitude > 0
            ? Quaternion.Euler(0, 0, Mathf.Atan2(result.velocity.y, result.velocity.x) * Mathf.Rad2Deg)
            : transform.rotation;
        return result;
    }
}
