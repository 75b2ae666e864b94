// Stands in for the game engine's 2D physics: box colliders, point queries and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// The offset is added in world units, unscaled and unrotated, and extent ignores rotation;
        /// Unity scales and rotates both with the transform.
        /// </summary>
        internal Vector2 center { get { return (Vector2)transform.position + offset; } }
        internal virtual Vector2 extent { get { return Vector2.zero; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 extent
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)); }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        // With a zero direction (the only form the scripts use) this finds the collider at the point:
        // the one nearest the camera (lowest z), of equal depth the one made last.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D { point = origin };
            float bestZ = float.MaxValue;
            foreach (Collider2D c in EngineHost.Colliders2D())
            {
                Vector2 d = origin - c.center, e = c.extent;
                float z = c.transform.position.z;
                if (Math.Abs(d.x) <= e.x / 2 && Math.Abs(d.y) <= e.y / 2 && z <= bestZ) { hit.collider = c; bestZ = z; }
            }
            return hit;
        }
    }

    public static partial class EngineHost
    {
        // Overlapping pairs in the order they were found, so that runs repeat.
        static readonly List<Tuple<Collider2D, Collider2D>> overlapping = new List<Tuple<Collider2D, Collider2D>>();

        internal static List<Collider2D> Colliders2D()
        {
            var list = new List<Collider2D>();
            foreach (Collider2D c in LiveObjects(typeof(Collider2D))) if (c.enabled) list.Add(c);
            return list;
        }

        // OnTriggerEnter2D and OnTriggerExit2D when two colliders start or stop overlapping.
        static void StepPhysics2D()
        {
            List<Collider2D> cols = Colliders2D();
            var centers = cols.ConvertAll(c => c.center);
            var extents = cols.ConvertAll(c => c.extent);
            var now = new List<Tuple<Collider2D, Collider2D>>();
            // Any two enabled colliders trigger here, isTrigger or not and with no Rigidbody2D;
            // Unity needs one of the pair to be a trigger and one to have a Rigidbody2D.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (Math.Abs(centers[i].x - centers[j].x) < (extents[i].x + extents[j].x) / 2 &&
                        Math.Abs(centers[i].y - centers[j].y) < (extents[i].y + extents[j].y) / 2)
                        now.Add(Tuple.Create(cols[i], cols[j]));
            var before = new HashSet<Tuple<Collider2D, Collider2D>>(overlapping);
            var after = new HashSet<Tuple<Collider2D, Collider2D>>(now);
            foreach (var p in now)
                if (!before.Contains(p)) Touch(p, "OnTriggerEnter2D");
            foreach (var p in overlapping)
                if (!after.Contains(p)) Touch(p, "OnTriggerExit2D");
            overlapping.Clear();
            overlapping.AddRange(now);
        }

        static void Touch(Tuple<Collider2D, Collider2D> p, string message)
        {
            if (!p.Item1 || !p.Item2) return;
            Broadcast(p.Item1.gameObject, message, p.Item2);
            Broadcast(p.Item2.gameObject, message, p.Item1);
        }
    }
}
