// Stands in for the game engine's Camera, SpriteRenderer and UI Text.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineHost.LiveObjects(typeof(Camera))) if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        // Where a screen point lies, in the camera's frame, at the given depth in front of it.
        Vector3 Offset(Vector3 screen, float depth)
        {
            float h = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((screen.x / Screen.width * 2 - 1) * h * aspect, (screen.y / Screen.height * 2 - 1) * h, depth);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * Offset(position, position.z); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return orthographic ? new Ray(ScreenToWorldPoint(position), transform.forward) : new Ray(transform.position, transform.rotation * Offset(position, 1));
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
