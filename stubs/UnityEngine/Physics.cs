// Stand-in for Unity's physics (UnityEngine): colliders are boxes that turn with their object, each tested as the
// world-axis box that holds it (exact for quarter turns); Raycast tests them,
// CharacterController.Move moves its transform and stops on what is below it, and triggers send
// OnTriggerEnter/OnTriggerExit when boxes start or stop overlapping. No rigid-body simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction) : this()
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The world box: for a plain collider, the object's scale around its position.</summary>
        internal virtual void Box(out Vector3 min, out Vector3 max)
        {
            var half = Turned(transform.lossyScale * 0.5f);
            min = transform.position - half;
            max = transform.position + half;
        }

        /// <summary>The half extents, along the world axes, of a box with these local half extents turned with the object.</summary>
        internal Vector3 Turned(Vector3 half)
        {
            return Abs(transform.right) * Math.Abs(half.x) + Abs(transform.up) * Math.Abs(half.y) + Abs(transform.forward) * Math.Abs(half.z);
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            var c = transform.TransformPoint(center);
            var half = Turned(Vector3.Scale(transform.lossyScale, size) * 0.5f);
            min = c - half;
            max = c + half;
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// Only the ground below is checked, by a short downward ray. Walls and ceilings never stop
        /// the move, and Sides or Above is never returned, unlike Unity's controller, which slides
        /// along colliders and reports them.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var start = transform.position;
            var target = start + motion;
            isGrounded = false;
            RaycastHit hit;
            if (motion.y <= 0 && Physics.Raycast(new Ray(start + Vector3.up * 0.01f, Vector3.down), out hit, -motion.y + 0.02f, this))
            {
                target.y = hit.point.y;
                isGrounded = true;
            }
            transform.position = target;
            velocity = Time.deltaTime > 0 ? (target - start) / Time.deltaTime : Vector3.zero;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>
    /// This body only holds its settings: nothing here falls, moves or collides, unlike Unity,
    /// which simulates a non-kinematic body under gravity.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
    }

    public static class Physics
    {
        private static readonly HashSet<KeyValuePair<Collider, Collider>> _touching = new HashSet<KeyValuePair<Collider, Collider>>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Trigger colliders are skipped, and a box that holds the ray's origin is hit at distance
        /// 0. Unity by default hits triggers and ignores a collider the ray starts inside, and it
        /// also applies a layer mask, which this stub does not.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, null);
        }

        internal static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, Collider ignore)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            foreach (var c in Colliders().Where(c => c != ignore && !c.isTrigger))
            {
                Vector3 min, max;
                c.Box(out min, out max);
                float d;
                if (Slab(ray, min, max, out d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }

        private static IEnumerable<Collider> Colliders()
        {
            return Engine.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.Live).ToList();
        }

        private static bool Slab(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float tMin = 0f, tMax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            distance = tMin;
            return true;
        }

        /// <summary>Once a frame: OnTriggerEnter and OnTriggerExit to both sides of each trigger box that starts or stops overlapping another.</summary>
        internal static void SendTriggers()
        {
            // Any two live colliders on different objects can fire trigger messages here, with no
            // Rigidbody needed, and OnTriggerStay is never sent, unlike Unity.
            var all = Colliders();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (var trigger in all.Where(c => c.isTrigger))
                foreach (var other in all.Where(c => c != trigger && c.gameObject != trigger.gameObject))
                    if (Overlap(trigger, other)) now.Add(new KeyValuePair<Collider, Collider>(trigger, other));
            foreach (var pair in now.Where(p => !_touching.Contains(p)).ToList()) Notify(pair, "OnTriggerEnter");
            foreach (var pair in _touching.Where(p => !now.Contains(p)).ToList())
                if (pair.Key != null && pair.Value != null) Notify(pair, "OnTriggerExit");
            _touching.Clear();
            _touching.UnionWith(now);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.Box(out amin, out amax);
            b.Box(out bmin, out bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        private static void Notify(KeyValuePair<Collider, Collider> pair, string message)
        {
            foreach (var mb in pair.Key.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Send(mb, message, pair.Value);
            foreach (var mb in pair.Value.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Send(mb, message, pair.Key);
        }
    }
}
