// Stand-in for the engine's physics (UnityEngine.Physics, colliders, Rigidbody): world boxes, rays, triggers, gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        // Boxes that only touch do not overlap.
        internal bool Intersects(Bounds b) =>
            min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;

        internal bool Contains(Vector3 p) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        /// <summary>The distance along the ray to the box, or -1 when it misses.</summary>
        internal float Hit(Ray ray)
        {
            float near = 0f, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1f; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1f;
            }
            return near;
        }

        /// <summary>The box around a local box after the transform's scale, rotation and position.</summary>
        internal static Bounds World(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = t.TransformPoint(corner);
                lo = Vector3.Min(lo, w);
                hi = Vector3.Max(hi, w);
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => Bounds.World(transform, Vector3.zero, Vector3.one);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => Bounds.World(transform, center, size);
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public override Bounds bounds => Bounds.World(transform, center, Vector3.one * radius * 2f);
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public override Bounds bounds => Bounds.World(transform, center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f));
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public override Bounds bounds
        {
            get
            {
                Mesh m = sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh;
                return m == null ? base.bounds : Bounds.World(transform, m.bounds.center, m.bounds.size);
            }
        }
    }

    /// <summary>
    /// Only the other collider is carried; Unity's Collision also gives contact points, impulse and
    /// relative velocity.
    /// </summary>
    public sealed class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        /// <summary>A force over one physics step on a body of unit mass.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * Time.deltaTime;
        }
    }

    /// <summary>A force applied to its object's Rigidbody every physics step while enabled.</summary>
    public sealed class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static IEnumerable<Collider> Live() =>
            Host.Active().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);

        /// <summary>The nearest enabled collider along the ray, by its world box; a box around the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            var ray = new Ray(origin, direction);
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Live())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float d = b.Hit(ray);
                if (d < 0f || d > best) continue;
                best = d;
                found = true;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return found;
        }

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        /// <summary>
        /// One physics step: bodies under gravity move, then overlapping pairs where one side has a Rigidbody get
        /// their trigger or collision messages.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Host.Active().SelectMany(g => g.components).OfType<Rigidbody>().Where(r => !r.isKinematic))
            {
                if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                ConstantForce push = body.GetComponent<ConstantForce>();
                if (push != null && push.enabled) body.AddForce(push.force);
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Collider[] all = Live().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Any Rigidbody qualifies here, so a kinematic body touching a collider
                    // without a Rigidbody still gets OnCollisionEnter, which Unity does not send
                    // for that pair.
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    // Overlap is tested on world-aligned boxes around each shape, so spheres,
                    // capsules and rotated boxes touch here where Unity's real shapes would not.
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                }
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                // Non-trigger pairs get only OnCollisionEnter here; Unity also sends
                // OnCollisionStay and OnCollisionExit and pushes the bodies apart, which this step
                // never does.
                if (touching.Contains(pair)) { if (trigger) Tell(pair, "OnTriggerStay"); }
                else if (trigger) Tell(pair, "OnTriggerEnter");
                else Tell(pair, "OnCollisionEnter");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToArray())
                if (!pair.Item1.destroyed && !pair.Item2.destroyed) Tell(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        // Each side's scripts (and its Rigidbody's object's scripts) hear about the other side.
        static void Tell((Collider a, Collider b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            object arg = message == "OnCollisionEnter" ? (object)new Collision { collider = other } : other;
            // As in the engine, disabled scripts hear it too.
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                    Host.Send(m, message, arg);
        }
    }
}
