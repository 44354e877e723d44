// Stand-in for Unity's physics: sphere and box colliders (and the CharacterController's capsule as a box) in
// world space, the trigger pass (OnTriggerEnter/Stay/Exit to the scripts on both objects) and Physics.Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        // World-space shape: a sphere (radius > 0) or an axis-aligned box with the given half extents.
        internal virtual (Vector3 center, float radius, Vector3 half) Shape() => (transform.position, 0, Vector3.zero);
        internal Bounds bounds
        {
            get
            {
                var (c, r, h) = Shape();
                return new Bounds(c, r > 0 ? new Vector3(r, r, r) : h);
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 extents) { this.center = center; this.extents = extents; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override (Vector3, float, Vector3) Shape()
        {
            Vector3 s = transform.lossyScale;
            // Only scale is applied to the size, so a rotated box stays axis-aligned in world
            // space, unlike Unity, where a BoxCollider turns with its transform.
            return (transform.TransformPoint(center), 0, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override (Vector3, float, Vector3) Shape()
        {
            Vector3 s = transform.lossyScale;
            return (transform.TransformPoint(center), radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))), Vector3.zero);
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        internal override (Vector3, float, Vector3) Shape() =>
            (transform.TransformPoint(center), 0, new Vector3(radius, height / 2, radius));
        public void Move(Vector3 motion)
        {
            // Moves by the full motion with no collision, sliding or step handling and returns
            // nothing, unlike Unity's CharacterController.Move, which stops at colliders and
            // returns CollisionFlags.
            transform.position += motion;
        }
    }

    /// <summary>
    /// Holds only a flag and simulates no gravity or motion, unlike Unity, where a non-kinematic
    /// Rigidbody falls and is moved by the physics engine.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 2;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() => touching.Clear();

        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static bool Overlap(Collider a, Collider b)
        {
            var (ca, ra, ha) = a.Shape();
            var (cb, rb, hb) = b.Shape();
            if (ra > 0 && rb > 0) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
            if (ra > 0) return SphereBox(ca, ra, cb, hb);
            if (rb > 0) return SphereBox(cb, rb, ca, ha);
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
        }

        static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3 h)
        {
            Vector3 min = bc - h, max = bc + h;
            Vector3 p = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            return (p - c).sqrMagnitude <= r * r;
        }

        static void Tell(Collider to, Collider other, string message)
        {
            if (!Live(to)) return;
            foreach (var b in to.gameObject.GetComponents<MonoBehaviour>())
                if (b.enabled) Engine.Send(b, message, other);
        }

        /// <summary>Each frame: Enter for new overlapping pairs where one is a trigger, Stay for kept ones, Exit for ended ones.</summary>
        internal static void TriggerPass()
        {
            var all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).Select(c => (c, b: c.bounds)).OrderBy(x => x.b.min.x).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length && all[j].b.min.x <= all[i].b.max.x; j++)
                {
                    Collider a = all[i].c, b = all[j].c;
                    // No Rigidbody is needed here, unlike Unity, which sends trigger messages only
                    // when at least one of the two objects has a Rigidbody or CharacterController.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                        now.Add(a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a));
                }
            foreach (var (a, b) in now)
            {
                string m = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(a, b, m);
                Tell(b, a, m);
            }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && Live(a) && Live(b))
                {
                    Tell(a, b, "OnTriggerExit");
                    Tell(b, a, "OnTriggerExit");
                }
            touching = now;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default;
            direction = direction.normalized;
            float best = maxDistance;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || c.gameObject.layer == IgnoreRaycastLayer) continue;
                float? d = Intersect(c, origin, direction);
                if (d.HasValue && d.Value <= best)
                {
                    best = d.Value;
                    hit = new RaycastHit { collider = c, distance = d.Value, point = origin + direction * d.Value };
                }
            }
            return hit.collider != null;
        }

        // As in Unity, a ray that starts inside a collider does not hit it.
        static float? Intersect(Collider c, Vector3 o, Vector3 d)
        {
            var (center, r, h) = c.Shape();
            if (r > 0)
            {
                Vector3 m = o - center;
                float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r;
                if (cc <= 0 || b > 0) return null;
                float disc = b * b - cc;
                if (disc < 0) return null;
                return Math.Max(0, -b - (float)Math.Sqrt(disc));
            }
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { center.x - h.x, center.y - h.y, center.z - h.z }, maxs = { center.x + h.x, center.y + h.y, center.z + h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return null;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return null;
            }
            return tmin > 0 ? tmin : (float?)null;
        }
    }
}
