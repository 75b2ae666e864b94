/*
 * On click uses ResourceToLoad as a scene name or as a URL, depending on ResourceTypeToLoad.
 */
using UnityEngine;

public class OnClickLoadSomething : MonoBehaviour
{
    public enum ResourceTypeOption : byte { Scene, Web };
    public ResourceTypeOption ResourceTypeToLoad;
    public string ResourceToLoad;

    public void OnClick()
    {
        switch (this.ResourceTypeToLoad)
        {
            case ResourceTypeOption.Scene:
                Application.LoadLevel(this.ResourceToLoad);
                break;
            case ResourceTypeOption.Web:
                Application.OpenURL(this.ResourceToLoad);
                break;
            // Values outside the two options do nothing.
            default:
                break;
        }
    }
}
