/*
 * Draws a label beside the mouse for the pointed-at object's PhotonView. It shows the view ID,
 * instantiation ID, prefix and whether the view is scene, mine or remote.
 */
using UnityEngine;

[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : MonoBehaviour
{
    private void OnGUI()
    {
        if (InputToEvent.goPointedAt != null)
        {
            PhotonView pv = InputToEvent.goPointedAt.GetPhotonView();
            if (pv != null)
            {
                // GUI y grows downward and mouse y grows upward, so y is flipped with
                // Screen.height.
                GUI.Label(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 15, 300, 30), string.Format("ViewID {0} InstID {1} Lvl {2} {3}", pv.viewID, pv.instantiationId, pv.prefix, pv.isSceneView ? "scene" : pv.isMine ? "mine" : "remote"));
            }
        }
    }
}
