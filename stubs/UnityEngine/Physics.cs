// Stand-in for Unity's engine: colliders as simple world-space shapes, raycasts, trigger messages and layer names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static List<(Collider a, Collider b)> touching = new List<(Collider, Collider)>();

        internal static List<Collider> Colliders() =>
            EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        // The nearest enabled collider on an active object whose layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Collider best = null;
            foreach (Collider c in Colliders())
                if ((1 << c.gameObject.layer & layerMask) != 0 && c.Cast(ray, distance, out float t))
                {
                    best = c;
                    distance = t;
                }
            if (best == null) return false;
            hitInfo.point = ray.GetPoint(distance);
            hitInfo.distance = distance;
            hitInfo.collider = best;
            return true;
        }

        // OnMouseDown goes to the object under the touch, seen by the highest-depth enabled camera that hits something.
        internal static void MouseDown()
        {
            if (!Input.GetMouseButtonDown(0)) return;
            var cameras = EngineHost.objects.Where(g => g.live).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled);
            foreach (Camera cam in cameras.OrderByDescending(c => c.depth).ToList())
                if (Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, cam.farClipPlane))
                {
                    // Only OnMouseDown is sent here; Unity also sends OnMouseUp, OnMouseEnter,
                    // OnMouseExit and its other mouse messages.
                    EngineHost.SendAll(hit.collider.gameObject, "OnMouseDown", false);
                    return;
                }
        }

        // OnTriggerEnter/Exit to both objects when a trigger starts or stops overlapping another collider.
        internal static void Triggers()
        {
            // Trigger pairs are found here without any Rigidbody; in Unity a trigger message needs
            // a Rigidbody on at least one of the two objects.
            List<Collider> all = Colliders();
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            var now = new List<(Collider a, Collider b)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = 0; all[i].isTrigger && j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (j != i && !(b.isTrigger && j < i) && bounds[i].Intersects(bounds[j]) && !Related(a.transform, b.transform)
                        && !Related(b.transform, a.transform) && Overlap(a, b))
                        now.Add((a, b));
                }
            // Only enter and exit are sent; Unity also sends OnTriggerStay on each physics step
            // while a pair keeps overlapping.
            foreach (var p in now)
                if (!touching.Any(q => Same(p, q))) Send("OnTriggerEnter", p);
            foreach (var p in touching)
                if (!now.Any(q => Same(p, q)) && all.Contains(p.a) && all.Contains(p.b)) Send("OnTriggerExit", p);
            touching = now;
        }

        internal static void Clear() => touching.Clear();

        static bool Same((Collider a, Collider b) p, (Collider a, Collider b) q) =>
            ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);

        static bool Related(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.par) if (ReferenceEquals(t, ancestor)) return true;
            return false;
        }

        static void Send(string message, (Collider a, Collider b) p)
        {
            EngineHost.SendAll(p.a.gameObject, message, true, p.b);
            EngineHost.SendAll(p.b.gameObject, message, true, p.a);
        }

        static bool Overlap(Collider x, Collider y)
        {
            Collider other = y;
            if (!x.Segment(out Vector3 a, out Vector3 b, out float r))
            {
                other = x;
                if (!y.Segment(out a, out b, out r)) return BoxCollider.Overlap((BoxCollider)x, (BoxCollider)y);
            }
            Func<Vector3, float> gap = other.Gap();
            return Minimum(s => gap(a + (b - a) * s), 0, 1, out _) <= r;
        }

        // The least value of a convex function on [lo, hi] (ternary search).
        internal static float Minimum(Func<float, float> f, float lo, float hi, out float at)
        {
            for (int i = 0; i < 50; i++)
            {
                float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (f(m1) <= f(m2)) hi = m2; else lo = m1;
            }
            at = (lo + hi) / 2;
            return f(at);
        }
    }

    public abstract class Collider : Component
    {
        const float Eps = 1e-4f;
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public Bounds bounds
        {
            get
            {
                var b = new Bounds();
                Extent(out Vector3 lo, out Vector3 hi);
                b.SetMinMax(lo, hi);
                return b;
            }
        }

        // A sphere or capsule is the segment a-b grown by r; a box has none.
        internal virtual bool Segment(out Vector3 a, out Vector3 b, out float r)
        {
            a = b = Vector3.zero;
            r = 0;
            return false;
        }

        // The distance from a point to the shape where it stands now (zero or less inside).
        internal virtual Func<Vector3, float> Gap()
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 ab = b - a;
            float l2 = ab.sqrMagnitude;
            return p => (p - (a + ab * (l2 > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / l2) : 0))).magnitude - r;
        }

        internal virtual void Extent(out Vector3 min, out Vector3 max)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            min = Vector3.Min(a, b) - Vector3.one * r;
            max = Vector3.Max(a, b) + Vector3.one * r;
        }

        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal Vector3 Scale { get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }

        // Where the ray first enters the shape within maxDistance; a ray that starts inside misses, as in Unity.
        internal bool Cast(Ray ray, float maxDistance, out float t)
        {
            t = 0;
            Extent(out Vector3 lo, out Vector3 hi);
            float t0 = 0, t1 = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(ray.origin, i), d = Axis(ray.direction, i), l = Axis(lo, i) - Eps, h = Axis(hi, i) + Eps;
                if (Mathf.Abs(d) < 1e-9f) { if (o < l || o > h) return false; continue; }
                float a = (l - o) / d, b = (h - o) / d;
                t0 = Mathf.Max(t0, Mathf.Min(a, b));
                t1 = Mathf.Min(t1, Mathf.Max(a, b));
                if (t0 > t1) return false;
            }
            Func<Vector3, float> gap = Gap();
            if (gap(ray.origin) <= 0 || Physics.Minimum(s => gap(ray.GetPoint(s)), t0, t1, out float end) > Eps) return false;
            for (int i = 0; i < 40; i++)
            {
                float mid = (t0 + end) / 2;
                if (gap(ray.GetPoint(mid)) <= Eps) end = mid; else t0 = mid;
            }
            t = end;
            return true;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        void Frame(out Vector3 c, out Vector3[] axes, out Vector3 half)
        {
            Quaternion q = transform.rotation;
            c = WorldCenter;
            axes = new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
            half = Vector3.Scale(Scale, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z))) * 0.5f;
        }

        static float Reach(Vector3[] axes, Vector3 half, Vector3 l) =>
            half.x * Mathf.Abs(Vector3.Dot(axes[0], l)) + half.y * Mathf.Abs(Vector3.Dot(axes[1], l)) + half.z * Mathf.Abs(Vector3.Dot(axes[2], l));

        internal override Func<Vector3, float> Gap()
        {
            Frame(out Vector3 c, out Vector3[] axes, out Vector3 half);
            return p => new Vector3(Out(p - c, axes[0], half.x), Out(p - c, axes[1], half.y), Out(p - c, axes[2], half.z)).magnitude;
        }

        static float Out(Vector3 d, Vector3 axis, float half) => Mathf.Max(Mathf.Abs(Vector3.Dot(d, axis)) - half, 0);

        internal override void Extent(out Vector3 min, out Vector3 max)
        {
            Frame(out Vector3 c, out Vector3[] axes, out Vector3 half);
            Vector3 e = new Vector3(Reach(axes, half, Vector3.right), Reach(axes, half, Vector3.up), Reach(axes, half, Vector3.forward));
            min = c - e;
            max = c + e;
        }

        // Separating axis test of two oriented boxes.
        internal static bool Overlap(BoxCollider x, BoxCollider y)
        {
            x.Frame(out Vector3 ca, out Vector3[] a, out Vector3 ha);
            y.Frame(out Vector3 cb, out Vector3[] b, out Vector3 hb);
            var tests = a.Concat(b).Concat(a.SelectMany(u => b.Select(v => Vector3.Cross(u, v))));
            return tests.All(l => l.sqrMagnitude < 1e-8f || Mathf.Abs(Vector3.Dot(cb - ca, l)) <= Reach(a, ha, l) + Reach(b, hb, l));
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override bool Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = Scale;
            a = b = WorldCenter;
            r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;   // the axis: 0 x, 1 y, 2 z

        internal override bool Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = Scale, axis = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
            float along = direction == 0 ? s.x : direction == 1 ? s.y : s.z;
            r = radius * (direction == 0 ? Mathf.Max(s.y, s.z) : direction == 1 ? Mathf.Max(s.x, s.z) : Mathf.Max(s.x, s.y));
            Vector3 half = transform.rotation * axis * Mathf.Max(0, height * along / 2 - r);
            a = WorldCenter - half;
            b = WorldCenter + half;
            return true;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names are a fixed table here; Unity reads them from the project's tag and layer
        /// settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "GUI" };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }
}
