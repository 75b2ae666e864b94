// Stands in for the networking library's helper script InputToEvent: follows the pointer with a ray
// from the main camera and, on a mouse click, sends OnClick to the object hit.
using UnityEngine;

public class InputToEvent : MonoBehaviour
{
    public static GameObject goPointedAt { get; private set; }
    public static Vector3 inputHitPos;

    void Update()
    {
        Camera cam = Camera.main;
        if (cam == null) return;
        RaycastHit hit;
        bool found = Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 1000f);
        goPointedAt = found ? hit.collider.gameObject : null;
        if (found && Input.GetMouseButtonDown(0))
        {
            inputHitPos = hit.point;
            goPointedAt.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
