// Stands in for the game engine's player loop: the host (a program or a test) builds a scene in code,
// then calls Frame once a frame; messages go to scripts by name, as the engine sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool levelLoadPending;
        static HashSet<string> clicks = new HashSet<string>();
        internal static HashSet<string> clicked = new HashSet<string>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // The label and button texts that GUI and GUILayout drew in the last frame.
        public static readonly List<string> Drawn = new List<string>();

        // Exceptions thrown by scripts; the engine logs them and goes on.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            clicked = clicks;
            clicks = new HashSet<string>();

            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour s in scripts)
                if (s && s.enabled && !s.started) { s.started = true; Send(s, "Start"); }
            foreach (MonoBehaviour s in scripts)
                if (s && s.enabled && s.started) Send(s, "Update");

            StepPhysics2D();
            StepPhysics3D(deltaTime);

            Drawn.Clear();
            foreach (MonoBehaviour s in Scripts())
                if (s && s.enabled && s.started) Send(s, "OnGUI");
            clicked.Clear();

            if (levelLoadPending)
            {
                levelLoadPending = false;
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.keepOnLoad && !go.isPrefab) pendingDestroy.Add(go);
            }
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        // Makes GUILayout.Button with this text return true in the next frame.
        public static void Click(string buttonText) { clicks.Add(buttonText); }

        // Takes a GameObject and its children out of the world as a prefab: no messages reach it, the
        // finders skip it, components added to it later get no Awake (its clones do).
        public static GameObject Prefab(GameObject go) { go.isPrefab = true; return go; }

        // Empties the world, between tests or scenes.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            levelLoadPending = false;
            Drawn.Clear();
            Exceptions.Clear();
            clicks.Clear();
            clicked.Clear();
            overlapping.Clear();
            Reset3D();
            Time.deltaTime = Time.time = 0;
            Time.frameCount = 0;
            Input.Reset();
            Application.quitRequested = false;
            Application.loadedLevelName = Application.openedURL = null;
        }

        // Live scripts, parents before children, roots in the order they were made.
        static List<MonoBehaviour> Scripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && go.Live) AddScripts(go, list);
            return list;
        }

        static void AddScripts(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (Transform t in go.transform.children) AddScripts(t.gameObject, list);
        }

        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.Live) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // Calls the method of that name and parameter count, public or private, inherited or not.
        internal static bool Send(Component c, string method, params object[] args)
        {
            Type type = c.GetType();
            string key = type.FullName + ":" + method + ":" + args.Length;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == method && mi.GetParameters().Length == args.Length) { m = mi; break; }
                methods[key] = m;
            }
            if (m == null) return false;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        // Sends the message to every component of the object, enabled or not.
        internal static void Broadcast(GameObject go, string method, params object[] args)
        {
            foreach (Component c in go.components.ToArray()) Send(c, method, args);
        }

        static void DestroyNow(Object o)
        {
            GameObject go = o as GameObject;
            if (o.destroyed) return;
            if (ReferenceEquals(go, null))
            {
                Component c = (Component)o;
                if (!(c is Transform) && c.gameObject != null) { c.destroyed = true; c.gameObject.components.Remove(c); }
                return;
            }
            go.transform.SetParent(null);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
        }

        // Public List and array fields of a new component start empty, as the serializer leaves them.
        internal static void EmptyCollections(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || IsList(f.FieldType)))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation, bool place)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            GameObject copy = CopyTree(src, null, map, made);
            copy.name = src.name + "(Clone)";
            copy.transform.position = place ? position : src.transform.position;
            copy.transform.rotation = place ? rotation : src.transform.rotation;

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            }
            foreach (Component c in made) if (c is MonoBehaviour) Send(c, "Awake");
            Object result;
            map.TryGetValue(original, out result);
            return result;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            var g = new GameObject(src.name);
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.SetParent(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                made.Add(n);
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, g.transform, map, made);
            return g;
        }

        // References into the cloned hierarchy point at the clone; Lists and arrays are copied.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out mapped) ? mapped : o;
            Array a = value as Array;
            if (a != null)
            {
                Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (value != null && IsList(value.GetType()))
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            return value;
        }
    }
}
