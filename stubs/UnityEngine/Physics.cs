// Stands in for the game engine's 3D physics: box-shaped colliders, rays, bodies moving by their
// velocity, OnCollisionEnter when a body starts touching another collider, ignored layer pairs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual Vector3 Center { get { return transform.position; } }
        internal virtual Vector3 Size { get { return Vector3.zero; } }

        // The world-space box around this collider, as its centre and half extents.
        internal void Bounds(out Vector3 c, out Vector3 half)
        {
            Vector3 h = Vector3.Scale(Size, transform.lossyScale) / 2;
            Quaternion r = transform.rotation;
            Vector3 ex = r * new Vector3(h.x, 0, 0), ey = r * new Vector3(0, h.y, 0), ez = r * new Vector3(0, 0, h.z);
            c = Center;
            half = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x), Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override Vector3 Size { get { return size; } }
    }

    // A body moved by its scripts; its collider is a box of the capsule's width and height.
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2, radius = 0.5f;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override Vector3 Size { get { return new Vector3(2 * radius, height, 2 * radius); } }
    }

    /// <summary>
    /// Only Impulse and VelocityChange exist here, and callers must name one; Unity also has Force
    /// and Acceleration, and Force is its default.
    /// </summary>
    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool useGravity = true, isKinematic, freezeRotation;

        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse ? force / mass : force; }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        /// <summary>
        /// An impulse torque is divided by mass here, whereas Unity divides it by the body's
        /// inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque; }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly bool[,] ignored = new bool[32, 32];

        /// <summary>
        /// Always turns collisions off; Unity has an overload with a third argument that can turn
        /// them back on.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { ignored[layer1, layer2] = ignored[layer2, layer1] = true; }

        // The nearest enabled collider that the ray enters within maxDistance; one the ray starts
        // inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                Vector3 center, half;
                // Tests the axis-aligned box around the collider, so a rotated box is hit at its
                // enclosing box; Unity tests the collider's own shape.
                c.Bounds(out center, out half);
                float near = float.MinValue, far = float.MaxValue;
                float[] o = { ray.origin.x - center.x, ray.origin.y - center.y, ray.origin.z - center.z };
                float[] d = { ray.direction.x, ray.direction.y, ray.direction.z }, h = { half.x, half.y, half.z };
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > h[i]) far = -1; continue; }
                    float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near >= 0 && near <= best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        internal static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (Collider c in EngineHost.LiveObjects(typeof(Collider))) if (c.enabled) list.Add(c);
            return list;
        }
    }

    public partial class Component
    {
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public sealed partial class GameObject
    {
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public static partial class EngineHost
    {
        static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        static void Reset3D() { touching.Clear(); Array.Clear(Physics.ignored, 0, Physics.ignored.Length); }

        // Moves the rigidbodies, plays the animations, then sends OnCollisionEnter to both sides of
        // each body's new contacts (colliders of one hierarchy and ignored layer pairs never touch).
        static void StepPhysics3D(float deltaTime)
        {
            foreach (Rigidbody b in LiveObjects(typeof(Rigidbody)))
            {
                if (b.isKinematic) continue;
                if (b.useGravity) b.velocity += Physics.gravity * deltaTime;
                b.transform.position += b.velocity * deltaTime;
                if (!b.freezeRotation && b.angularVelocity.magnitude > 0)
                    b.transform.rotation = Quaternion.Euler(b.angularVelocity * (Mathf.Rad2Deg * deltaTime)) * b.transform.rotation;
            }
            foreach (Animation a in LiveObjects(typeof(Animation))) if (a.enabled) a.Step(deltaTime);

            List<Collider> cols = Physics.Colliders();
            var now = new HashSet<Tuple<Collider, Collider>>();
            foreach (Collider a in cols)
            {
                if (!(a is CharacterController) && a.GetComponent<Rigidbody>() == null) continue;
                Vector3 ca, ha;
                a.Bounds(out ca, out ha);
                foreach (Collider b in cols)
                {
                    if (a.transform.root == b.transform.root || Physics.ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    Vector3 cb, hb;
                    b.Bounds(out cb, out hb);
                    const float skin = 0.01f;
                    // Overlap only sends messages and nothing pushes the bodies apart, whereas
                    // Unity resolves the contact.
                    if (Math.Abs(ca.x - cb.x) > ha.x + hb.x + skin || Math.Abs(ca.y - cb.y) > ha.y + hb.y + skin || Math.Abs(ca.z - cb.z) > ha.z + hb.z + skin) continue;
                    var pair = a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a);
                    if (now.Add(pair) && !touching.Contains(pair))
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
