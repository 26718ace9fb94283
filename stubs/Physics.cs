// Stand-in for Unity's physics (not Unity's code): spheres and axis-aligned boxes, triggers, rigidbodies
// that fall and are kept out of solid colliders, overlap and ray queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal Vector3 middle => transform.position + center;

        // The point of this collider nearest to p, p itself when inside.
        internal abstract Vector3 Closest(Vector3 p);

        // The distance along a unit ray to this collider, or -1 when missed or started inside.
        internal abstract float Ray(Vector3 origin, Vector3 direction);

        internal bool Overlaps(Collider other)
        {
            if (this is SphereCollider s) return (s.middle - other.Closest(s.middle)).magnitude <= s.radius;
            if (other is SphereCollider) return other.Overlaps(this);
            BoxCollider a = (BoxCollider)this, b = (BoxCollider)other;
            for (int i = 0; i < 3; i++) if (MathF.Abs(a.middle[i] - b.middle[i]) > (a.size[i] + b.size[i]) / 2) return false;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Closest(Vector3 p) => (p - middle).magnitude <= radius ? p : middle + (p - middle).normalized * radius;

        internal override float Ray(Vector3 origin, Vector3 direction)
        {
            Vector3 oc = origin - middle;
            float b = Vector3.Dot(oc, direction), c = oc.sqrMagnitude - radius * radius, disc = b * b - c;
            return c <= 0 || disc < 0 || -b - MathF.Sqrt(disc) < 0 ? -1 : -b - MathF.Sqrt(disc);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 m = middle;
            return new Vector3(Mathf.Clamp(p.x, m.x - size.x / 2, m.x + size.x / 2), Mathf.Clamp(p.y, m.y - size.y / 2, m.y + size.y / 2), Mathf.Clamp(p.z, m.z - size.z / 2, m.z + size.z / 2));
        }

        internal override float Ray(Vector3 origin, Vector3 direction)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = middle[i] - size[i] / 2, hi = middle[i] + size[i] / 2;
                if (MathF.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < lo || origin[i] > hi) return -1;
                    continue;
                }
                float t1 = (lo - origin[i]) / direction[i], t2 = (hi - origin[i]) / direction[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near > far || near < 0 ? -1 : near;
        }
    }

    public enum ForceMode { Force, Impulse }

    /// <summary>
    /// Falls under gravity and collides through the SphereCollider on its object.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        internal Vector3 force;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else this.force += force;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), overlapping = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

        internal static void Clear()
        {
            touching.Clear();
            overlapping.Clear();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders().Where(c => (position - c.Closest(position)).magnitude <= radius).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

        // The nearest collider that is not a trigger.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            hitInfo.distance = float.PositiveInfinity;
            foreach (var c in Colliders())
            {
                // Triggers are skipped here, unlike Unity, where queriesHitTriggers is on by
                // default, so a plain Raycast also reports trigger colliders.
                float t = c.isTrigger ? -1 : c.Ray(origin, direction.normalized);
                if (t >= 0 && t <= maxDistance && t < hitInfo.distance) hitInfo = new RaycastHit { collider = c, point = origin + direction.normalized * t, distance = t };
            }
            return hitInfo.collider != null;
        }

        internal static void Step()
        {
            var colliders = Colliders();
            var touched = new HashSet<(Collider, Collider)>();
            foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
            {
                // Gravity always applies, and each step integrates over Time.deltaTime, unlike
                // Unity, where a body with useGravity off does not fall and physics advances in
                // fixed timesteps.
                body.velocity += (Vector3.down * 9.81f + body.force / body.mass) * Time.deltaTime;
                body.force = Vector3.zero;
                body.transform.position += body.velocity * Time.deltaTime;
                var s = body.GetComponent<SphereCollider>();
                if (s == null || s.isTrigger) continue;
                foreach (var c in colliders) if (!c.isTrigger && c.gameObject != s.gameObject)
                {
                    Vector3 d = s.middle - c.Closest(s.middle);
                    if (d.magnitude > s.radius + 0.01f) continue;
                    touched.Add((s, c));
                    Vector3 n = d.magnitude > 0 ? d.normalized : Vector3.up;
                    body.transform.position += n * MathF.Max(s.radius - d.magnitude, 0);
                    float into = Vector3.Dot(body.velocity, n);
                    if (into < 0) body.velocity -= n * into;
                }
            }
            foreach (var (a, b) in touched) if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
            {
                Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
            }
            touching = touched;

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++) for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                // A pair with a trigger counts even when neither object has a Rigidbody, unlike
                // Unity, which sends trigger messages only when at least one of the two objects
                // has one.
                if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
            }
            foreach (var (a, b) in now) if (!overlapping.Contains((a, b)))
            {
                Send(a, "OnTriggerEnter", b);
                Send(b, "OnTriggerEnter", a);
            }
            // Destroyed or inactive objects raise no OnTriggerExit.
            foreach (var (a, b) in overlapping) if (!now.Contains((a, b)) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
            {
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
            overlapping = now;
        }

        static void Send(Collider to, string message, object arg)
        {
            foreach (var c in to.gameObject.components.ToList()) Engine.Send(c, message, arg);
        }
    }
}
