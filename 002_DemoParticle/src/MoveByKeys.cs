/*
 * Moves the object along world axes with WASD at speed units per second. Start disables the
 * component on clients that do not own the PhotonView, so only the owner moves it.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class MoveByKeys : Photon.MonoBehaviour
{
    public float speed = 10.0f;

    private void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            // Example: with speed 10 at 60 frames per second, each frame moves about 0.167 units.
            transform.position += Vector3.left * (speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.D))
        {
            transform.position += Vector3.right * (speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += Vector3.forward * (speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position += Vector3.back * (speed * Time.deltaTime);
        }
    }
    private void Start()
    {
        this.enabled = photonView.isMine;

    }
}
