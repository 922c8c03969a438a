// Stand-in for the Unity engine: plain sphere and capsule physics, layers and the navigation agent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1;
        public RigidbodyConstraints constraints { get; set; }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual float Size => 0.5f;
        /// <summary>
        /// Every collider is treated as a sphere scaled by its largest axis, or as an upright
        /// capsule for CapsuleCollider; Unity uses the real shapes.
        /// </summary>
        internal float Radius { get { var s = transform.localScale; return Size * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        /// <summary>Half the length of the upright segment the sphere sweeps (a capsule); 0 for a ball.</summary>
        internal virtual float Half => 0;
        /// <summary>Distance from that segment to p (or to an upright segment of half length half at p).</summary>
        internal float Gap(Vector3 p, float half = 0)
        {
            Vector3 d = p - transform.position;
            float dy = Math.Max(0, Math.Abs(d.y) - Half - half);
            return (float)Math.Sqrt(d.x * d.x + dy * dy + d.z * d.z);
        }
        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Vector3 c = transform.position, d = p - c;
            return d.magnitude <= Radius ? p : c + d.normalized * Radius;
        }
    }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; internal override float Size => radius; }
    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f; public float height { get; set; } = 2; internal override float Size => radius;
        internal override float Half => Math.Max(0, height / 2 - radius) * Math.Abs(transform.localScale.y);
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// A box becomes a sphere of half its longest side, unlike Unity's box collider.
        /// </summary>
        internal override float Size => Math.Max(size.x, Math.Max(size.y, size.z)) / 2;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
        public static int NameToLayer(string name)
        {
            // An unknown name gets a new layer number from 8 up, capped at 31, where Unity returns
            // -1.
            if (!layers.TryGetValue(name, out int n)) layers[name] = n = Math.Min(31, 8 + layers.Count - 5);
            return n;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var g in Engine.Live) if (g.activeInHierarchy) foreach (var c in g.comps) if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (var g in Engine.Live.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.comps.ToArray())
                {
                    // Gravity pulls a body in flight; one at rest stays, as on the ground the stand-in lacks.
                    if (c is Rigidbody fly && fly.velocity != Vector3.zero && fly.useGravity && !fly.isKinematic) fly.velocity += gravity * dt;
                    if (c is Rigidbody rb && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * dt;
                    if (c is AI.NavMeshAgent agent) agent.Move(dt);
                }
            }
            var cols = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || a.destroyed || b.destroyed || Body(a) == null && Body(b) == null) continue;
                    if (a.Gap(b.transform.position, b.Half) > a.Radius + b.Radius) continue;
                    var key = (a, b);
                    now.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!contacts.Contains(key))
                    {
                        if (trigger) { Engine.SendAll(a.gameObject, "OnTriggerEnter", b); Engine.SendAll(b.gameObject, "OnTriggerEnter", a); }
                        else
                        {
                            Engine.SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                            Engine.SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                        }
                    }
                    else if (trigger) { Engine.SendAll(a.gameObject, "OnTriggerStay", b); Engine.SendAll(b.gameObject, "OnTriggerStay", a); }
                }
            // Only enter and trigger-stay messages are sent; unlike Unity, there is no
            // OnCollisionStay, OnCollisionExit or OnTriggerExit.
            contacts = now;
        }

        // Contacts need a Rigidbody on one side, on the collider's object or a parent.
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                foreach (var x in t.gameObject.comps) if (x is Rigidbody r) return r;
            return null;
        }

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Colliders().Where(c => InMask(c, layerMask) && c.Gap(position) <= radius + c.Radius).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (var c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                Vector3 oc = ray.origin - c.transform.position;
                float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - c.Radius * c.Radius);
                if (disc < 0) continue;
                float s = (float)Math.Sqrt(disc), t = -b - s;
                if (t < 0) t = -b + s;
                if (t < 0 || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t), distance = t };
            }
            return best < float.PositiveInfinity;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8;
        public float angularSpeed { get; set; } = 120;
        public float stoppingDistance { get; set; }
        public Vector3 destination { get; set; }
        bool moving;

        public bool SetDestination(Vector3 target) { destination = target; moving = true; return true; }

        internal void Move(float dt)
        {
            if (!moving || !enabled) return;
            Vector3 d = destination - transform.position;
            float left = d.magnitude - stoppingDistance;
            if (left <= 0) { moving = false; return; }
            Vector3 flat = new Vector3(d.x, 0, d.z);
            if (flat != Vector3.zero) transform.rotation = Quaternion.LookRotation(flat);
            // The agent slides straight to the destination at full speed, ignoring acceleration,
            // angular speed and any navigation mesh, unlike Unity's path-following agent.
            transform.position += d.normalized * Math.Min(speed * dt, left);
        }
    }
}
