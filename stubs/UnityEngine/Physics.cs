// Stand-in for the Unity engine: colliders, rigidbodies, raycasts and trigger messages. Each collider
// is a bounding sphere; bodies move by their velocity with drag and no gravity; there are no contacts,
// only OnTriggerEnter / OnTriggerExit when two colliders begin or stop overlapping.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Vector3 Center
        {
            get { return Vector3.zero; }
        }

        internal virtual float Radius
        {
            get { return 0.5f; }
        }

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(Center); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Vector3 Center { get { return center; } }
        /// <summary>
        /// A box becomes the sphere through its corners: size (1, 1, 1) gives radius 0.5 × √3 ≈
        /// 0.866, so it reaches about 0.37 past each face, where Unity's box stops at 0.5 from its
        /// center.
        /// </summary>
        internal override float Radius { get { return 0.5f * size.magnitude; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Vector3 Center { get { return center; } }
        internal override float Radius { get { return radius; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Vector3 Center { get { return center; } }
        /// <summary>
        /// direction is not read: the capsule becomes one sphere of radius max(radius, height / 2),
        /// so the defaults give radius 1 whichever axis it lies along, unlike Unity, where the
        /// capsule stretches along its chosen axis only.
        /// </summary>
        internal override float Radius { get { return Mathf.Max(radius, height / 2f); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag = 0f;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;
        internal Vector3 pendingAcceleration;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        // Forces on a kinematic body do nothing, as in Unity.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        internal void Integrate(float dt)
        {
            Vector3 acceleration = pendingAcceleration;
            pendingAcceleration = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            if (constraints == RigidbodyConstraints.FreezeAll)
            {
                velocity = Vector3.zero;
                return;
            }
            velocity = (velocity + acceleration * dt) * Mathf.Max(0f, 1f - drag * dt);
            transform.position += velocity * dt;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // Passing -1 tests every layer, including Ignore Raycast, unlike Unity, whose overload
            // without a mask uses Physics.DefaultRaycastLayers and so skips colliders on the
            // Ignore Raycast layer.
            return Raycast(origin, direction, out hitInfo, maxDistance, -1);
        }

        // The nearest collider sphere crossed by the ray; a sphere holding the origin is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Gather())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 center = c.WorldCenter;
                float r = c.WorldRadius;
                Vector3 toCenter = center - origin;
                float along = Vector3.Dot(toCenter, d);
                float offSq = toCenter.sqrMagnitude - along * along;
                if (toCenter.sqrMagnitude < r * r || along < 0f || offSq > r * r)
                {
                    continue;
                }
                float t = along - Mathf.Sqrt(r * r - offSq);
                if (t <= best)
                {
                    best = t;
                    found = true;
                    Vector3 point = origin + d * t;
                    hitInfo = new RaycastHit { collider = c, point = point, normal = (point - center).normalized };
                }
            }
            return found;
        }

        // Enabled colliders on active objects, apart from those whose body has detectCollisions off.
        private static List<Collider> Gather()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Host.AllObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider col && !c.destroyed && col.enabled)
                    {
                        Rigidbody body = col.attachedRigidbody;
                        if (body == null || body.detectCollisions)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        private struct Entry
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 center;
            public float radius;
        }

        private struct Pair
        {
            public Collider a, b;
        }

        private sealed class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair p, Pair q)
            {
                return ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);
            }

            public int GetHashCode(Pair p)
            {
                return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
            }
        }

        private static HashSet<Pair> touching = new HashSet<Pair>(new PairComparer());
        private static HashSet<Pair> touchingNow = new HashSet<Pair>(new PairComparer());
        private static readonly List<Pair> dropped = new List<Pair>();

        // An object switched off leaves its pairs: their exits go at the next step, and touching
        // again after it is switched back on is a new enter.
        internal static void Deactivated(GameObject go)
        {
            foreach (Pair p in new List<Pair>(touching))
            {
                if (p.a.transform.IsChildOf(go.transform) || p.b.transform.IsChildOf(go.transform))
                {
                    touching.Remove(p);
                    dropped.Add(p);
                }
            }
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Host.AllObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Rigidbody body && !c.destroyed)
                    {
                        body.Integrate(dt);
                    }
                }
            }

            List<Collider> colliders = Gather();
            Entry[] entries = new Entry[colliders.Count];
            for (int i = 0; i < entries.Length; i++)
            {
                Collider c = colliders[i];
                entries[i] = new Entry { collider = c, body = c.attachedRigidbody, center = c.WorldCenter, radius = c.WorldRadius };
            }
            // Sweep along x: after sorting by the sphere's low x, a pair can touch only while the next low x
            // is below this sphere's high x.
            System.Array.Sort(entries, (p, q) => (p.center.x - p.radius).CompareTo(q.center.x - q.radius));
            touchingNow.Clear();
            for (int i = 0; i < entries.Length; i++)
            {
                Entry e = entries[i];
                float maxX = e.center.x + e.radius;
                for (int j = i + 1; j < entries.Length && entries[j].center.x - entries[j].radius < maxX; j++)
                {
                    Entry f = entries[j];
                    if (ReferenceEquals(e.collider.gameObject, f.collider.gameObject) || e.body != null && ReferenceEquals(e.body, f.body))
                    {
                        continue;
                    }
                    float reach = e.radius + f.radius;
                    if ((e.center - f.center).sqrMagnitude < reach * reach)
                    {
                        // isTrigger is never read and neither collider needs a Rigidbody, so any
                        // two overlapping colliders form a pair, unlike Unity, which sends trigger
                        // messages only when at least one of the two is a trigger and at least one
                        // has a Rigidbody.
                        touchingNow.Add(new Pair { a = e.collider, b = f.collider });
                    }
                }
            }

            List<Pair> exits = new List<Pair>(dropped);
            dropped.Clear();
            foreach (Pair p in touching)
            {
                if (!touchingNow.Contains(p))
                {
                    exits.Add(p);
                }
            }
            List<Pair> enters = new List<Pair>();
            foreach (Pair p in touchingNow)
            {
                if (!touching.Contains(p))
                {
                    enters.Add(p);
                }
            }
            HashSet<Pair> swap = touching;
            touching = touchingNow;
            touchingNow = swap;

            foreach (Pair p in exits)
            {
                Send(p.a, p.b, "OnTriggerExit");
                Send(p.b, p.a, "OnTriggerExit");
            }
            foreach (Pair p in enters)
            {
                Send(p.a, p.b, "OnTriggerEnter");
                Send(p.b, p.a, "OnTriggerEnter");
            }
        }

        // To the collider's object and, when its body sits on another object, to that one too; not
        // once either collider was switched off by an earlier message of this step.
        private static void Send(Collider self, Collider other, string message)
        {
            if (self == null || !self.gameObject.activeInHierarchy || message == "OnTriggerEnter" && (!self.enabled || !other.enabled || !other.gameObject.activeInHierarchy))
            {
                return;
            }
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
