// Stands in for the game engine's Input, Time, Screen, Application and Debug; the host sets the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only a few keys are defined, and they are numbered differently from the engine, where A is
    /// 97 and Space is 32, so use the names rather than casts.
    /// </summary>
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, Tab, LeftShift, LeftControl
    }

    public static class Input
    {
        // Held buttons, keys and mouse buttons, each with the frame in which it went down.
        static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        static readonly Dictionary<int, int> mouseButtons = new Dictionary<int, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;

        public static void SetButton(string name, bool held) { Set(buttons, name, held); }
        public static void SetKey(KeyCode key, bool held) { Set(keys, key, held); }
        public static void SetMouseButton(int button, bool held) { Set(mouseButtons, button, held); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        static void Set<K>(Dictionary<K, int> held, K name, bool down)
        {
            if (!down) held.Remove(name);
            else if (!held.ContainsKey(name)) held[name] = Time.frameCount + 1;
        }

        static bool Down<K>(Dictionary<K, int> held, K name) { int f; return held.TryGetValue(name, out f) && f == Time.frameCount; }

        /// <summary>
        /// A button or axis that was never set reads as not held or 0 here, whereas the engine
        /// throws for names its input settings do not define.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttons.ContainsKey(buttonName); }
        public static bool GetButtonDown(string buttonName) { return Down(buttons, buttonName); }
        public static bool GetKey(KeyCode key) { return keys.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return Down(keys, key); }
        public static bool GetMouseButton(int button) { return mouseButtons.ContainsKey(button); }
        public static bool GetMouseButtonDown(int button) { return Down(mouseButtons, button); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        public static bool anyKey { get { return buttons.Count + keys.Count + mouseButtons.Count > 0; } }

        internal static void Reset()
        {
            buttons.Clear(); keys.Clear(); mouseButtons.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, whereas the engine reports the real window size.
        /// </summary>
        public static int width = 1024, height = 768;
        public static bool lockCursor;
    }

    // Quit, LoadLevel and OpenURL are recorded for the host.
    public static class Application
    {
        public static bool quitRequested;
        public static string loadedLevelName;
        public static string openedURL;

        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { openedURL = url; }

        // At the end of the frame every object that DontDestroyOnLoad did not keep is dropped.
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            EngineHost.levelLoadPending = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
