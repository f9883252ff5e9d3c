// Stand-in for Unity's UnityEngine physics (colliders, triggers from overlapping bounds, raycasts against bounds) so the game runs under .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Collider, raycast and trigger tests use each collider's world axis-aligned bounds rather
    /// than its true shape as in Unity, so a rotated box reacts over its whole enclosing box and a
    /// plain Collider is only a point at its position.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return Physics.Hit(this, bounds, ray, maxDistance, ref hitInfo);
        }

        internal bool Live => enabled && !destroyed && go.activeInHierarchy;

        // World axis-aligned box of a local box (center, size) rotated and scaled by the transform.
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Quaternion q = t.rotation;
            Vector3 h = Vector3.Scale(size, t.lossyScale) * 0.5f, r = q * Vector3.right, u = q * Vector3.up, f = q * Vector3.forward;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            var ext = new Vector3(
                Math.Abs(r.x) * h.x + Math.Abs(u.x) * h.y + Math.Abs(f.x) * h.z,
                Math.Abs(r.y) * h.x + Math.Abs(u.y) * h.y + Math.Abs(f.y) * h.z,
                Math.Abs(r.z) * h.x + Math.Abs(u.z) * h.y + Math.Abs(f.z) * h.z);
            return new Bounds(t.TransformPoint(center), ext * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => WorldBox(transform, center, size);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);
        internal virtual bool Contains(Vector2 p) { var b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
        internal bool Live => enabled && !destroyed && go.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds => Collider.WorldBox(transform, offset, size);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(offset), new Vector3(r * 2, r * 2, 0)); } }
        internal override bool Contains(Vector2 p) => ((Vector2)bounds.center - p).magnitude <= WorldRadius;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider2D collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly List<Collider> live = new List<Collider>();
        static readonly List<Bounds> boxes = new List<Bounds>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), next = new HashSet<(Collider, Collider)>();
        static readonly List<(Collider, Collider)> entered = new List<(Collider, Collider)>(), exited = new List<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool any = false;
            foreach (var c in Colliders(layerMask))
            {
                var h = default(RaycastHit);
                if (Hit(c, c.bounds, ray, maxDistance, ref h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask)) { var h = default(RaycastHit); if (Hit(c, c.bounds, ray, maxDistance, ref h)) hits.Add(h); }
            return hits.ToArray();
        }

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (var go in Engine.objects)
                if ((layerMask & (1 << go.layer)) != 0)
                    foreach (var c in go.components) if (c is Collider col && col.Live) yield return col;
        }

        internal static bool Hit(Collider c, Bounds b, Ray ray, float maxDistance, ref RaycastHit hit)
        {
            if (!Slab(b, ray.origin, ray.direction, 3, out float t, out Vector3 n) || t > maxDistance) return false;
            hit = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c };
            return true;
        }

        // Entry distance of a ray into a box (dims = 2 ignores z); false if it misses or starts inside.
        internal static bool Slab(Bounds b, Vector3 o, Vector3 d, int dims, out float enter, out Vector3 normal)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            enter = 0; normal = Vector3.zero;
            for (int i = 0; i < dims; i++)
            {
                float lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
            }
            if (axis < 0 || tmin > tmax || tmin < 0) return false;
            enter = tmin;
            normal[axis] = d[axis] > 0 ? -1 : 1;
            return true;
        }

        /// <summary>
        /// Unlike Unity, every overlapping pair of live colliders gets OnTriggerEnter and
        /// OnTriggerExit, with no check for isTrigger or a Rigidbody; pairs within one transform
        /// hierarchy are skipped instead of pairs on one rigidbody, and OnTriggerStay is never
        /// sent.
        /// </summary>
        internal static void Step()
        {
            live.Clear(); boxes.Clear(); next.Clear(); entered.Clear(); exited.Clear();
            foreach (var go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is Collider col && col.enabled) { live.Add(col); boxes.Add(col.bounds); }
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (boxes[i].Intersects(boxes[j]) && !Related(live[i].transform, live[j].transform))
                        next.Add(live[i].id < live[j].id ? (live[i], live[j]) : (live[j], live[i]));
            foreach (var p in next) if (!touching.Contains(p)) entered.Add(p);
            foreach (var p in touching) if (!next.Contains(p) && p.Item1.Live && p.Item2.Live) exited.Add(p);
            (touching, next) = (next, touching);
            foreach (var (a, b) in exited) { Engine.SendTrigger(a.go, "OnTriggerExit", b); Engine.SendTrigger(b.go, "OnTriggerExit", a); }
            foreach (var (a, b) in entered)
                if (a.Live && b.Live) { Engine.SendTrigger(a.go, "OnTriggerEnter", b); Engine.SendTrigger(b.go, "OnTriggerEnter", a); }
        }

        // Colliders on one object or on an object and its descendant form one body and do not trigger each other.
        static bool Related(Transform a, Transform b)
        {
            for (var t = a; t != null; t = t.parentT) if (t == b) return true;
            for (var t = b; t != null; t = t.parentT) if (t == a) return true;
            return false;
        }

        internal static void Clear() => touching.Clear();
    }

    public static class Physics2D
    {
        /// <summary>
        /// Unlike Unity's overloads without a mask, which check only the default raycast layers,
        /// these point queries ignore layers and also return colliders on the Ignore Raycast layer.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (var c in Colliders()) if (c.Contains(point)) return c;
            return null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            var list = new List<Collider2D>();
            foreach (var c in Colliders()) if (c.Contains(point)) list.Add(c);
            return list.ToArray();
        }

        /// <summary>
        /// Unlike Unity, where 2D queries that start inside a collider report it at distance zero
        /// by default, Slab skips such colliders here; circles are also cast as their square
        /// bounds, not as circles.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            Vector3 d = ((Vector3)direction).normalized;
            foreach (var c in Colliders())
                if ((layerMask & (1 << c.go.layer)) != 0 && Physics.Slab(c.bounds, origin, d, 2, out float t, out Vector3 n) && t <= distance)
                    hits.Add(new RaycastHit2D { point = (Vector2)((Vector3)origin + d * t), normal = n, distance = t, collider = c });
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static IEnumerable<Collider2D> Colliders()
        {
            foreach (var go in Engine.objects)
                foreach (var c in go.components) if (c is Collider2D col && col.Live) yield return col;
        }
    }
}
