// Stands in for the game engine's GUITexture: a screen-space image such as the crosshair; only its
// enabled flag matters here.
namespace UnityEngine
{
    public class GUITexture : Behaviour { }
}
