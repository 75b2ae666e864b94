// Stands in for the game engine's immediate-mode GUI: what a frame draws is kept in EngineHost.Drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) { EngineHost.Drawn.Add(text); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { EngineHost.Drawn.Add(text); }

        // True in the frame after the host's EngineHost.Click with this text.
        public static bool Button(string text)
        {
            EngineHost.Drawn.Add(text);
            return EngineHost.clicked.Contains(text);
        }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
    }
}
