// Stand-in for Unity's physics: box and capsule colliders (both taken as oriented boxes),
// Physics.Raycast and OverlapSphere with layer masks, Rigidbody with gravity and AddForce, and
// OnCollisionEnter/OnTriggerEnter when shapes meet. Plain, but real geometry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Center { get { return Vector3.zero; } }

        internal virtual Vector3 Size { get { return Vector3.one; } }

        internal Rigidbody Body { get { return transform.ParentComponent<Rigidbody>(); } }

        internal bool Active { get { return enabled && !m_Destroyed && gameObject.activeInHierarchy; } }

        // The world-space half sizes, along the transform's own axes.
        internal Vector3 HalfExtents
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, Size) / 2;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(Center); } }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 h = HalfExtents;
            Vector3 l = inv * (p - WorldCenter);
            l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return WorldCenter + transform.rotation * l;
        }

        // The slab test against the oriented box; distance and the face normal of the entry.
        internal bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Quaternion rot = transform.rotation;
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (ray.origin - WorldCenter);
            Vector3 d = inv * ray.direction;
            Vector3 h = HalfExtents;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = 0;
            float sign = 1;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { h.x, h.y, h.z };
            distance = 0;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-8f)
                {
                    if (Math.Abs(oa[i]) > ha[i]) return false;
                    continue;
                }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                float s = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (tMax < 0) return false;
            distance = Math.Max(tMin, 0);
            Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
            normal = rot * (n * sign);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return center; } }

        internal override Vector3 Size { get { return size; } }
    }

    // Taken as the box around it, along its y axis.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 Center { get { return center; } }

        internal override Vector3 Size { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }

        public Vector3 normal { get; internal set; }

        public float distance { get; internal set; }

        public Collider collider { get; internal set; }

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }

        public Transform transform { get { return collider.transform; } }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public Vector3 velocity;

        public void AddForce(Vector3 force) { velocity += force / Math.Max(mass, 1e-4f) * Time.fixedDeltaTime; }
    }

    public static class Physics
    {
        public const int AllLayers = ~0;

        // Unity's default gravity.
        internal static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All(int layerMask)
        {
            foreach (GameObject go in Host.Objects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.m_Components)
                    if (c is Collider col && col.Active) yield return col;
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in All(layerMask))
            {
                if (c.Cast(ray, out float d, out Vector3 n) && d <= best)
                {
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, normal = n, distance = d, collider = c };
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return All(layerMask).Where(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();
        }

        static bool Overlap(Collider a, Collider b)
        {
            // Separating axes of the two boxes' faces: enough for the plain shapes here.
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
            Vector3 ha = a.HalfExtents, hb = b.HalfExtents;
            Quaternion ra = a.transform.rotation, rb = b.transform.rotation;
            Vector3[] axes = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward, rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            foreach (Vector3 axis in axes)
            {
                float pa = Project(ha, ra, axis), pb = Project(hb, rb, axis);
                if (Math.Abs(Vector3.Dot(cb - ca, axis)) > pa + pb) return false;
            }
            return true;
        }

        static float Project(Vector3 h, Quaternion r, Vector3 axis)
        {
            return Math.Abs(Vector3.Dot(r * Vector3.right, axis)) * h.x + Math.Abs(Vector3.Dot(r * Vector3.up, axis)) * h.y + Math.Abs(Vector3.Dot(r * Vector3.forward, axis)) * h.z;
        }

        // One fixed step: bodies fall and move, stop on what they hit, and the shapes that meet for
        // the first time get their messages.
        internal static void Simulate(float dt)
        {
            Collider[] all = All(AllLayers).ToArray();
            var bodies = all.Select(c => c.Body).Where(b => b != null).Distinct().ToArray();
            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                Vector3 from = body.transform.position;
                Vector3 move = body.velocity * dt;
                if (move.magnitude < 1e-6f) continue;
                Ray ray = new Ray(from, move);
                Collider[] own = body.GetComponentsInChildren<Collider>();
                Collider block = null;
                float near = move.magnitude;
                foreach (Collider c in all)
                    if (!c.isTrigger && !own.Contains(c) && c.Body != body && c.Cast(ray, out float d, out Vector3 n) && d <= near && d > 0)
                    {
                        near = d;
                        block = c;
                    }
                body.transform.position = from + move.normalized * near;
                if (block != null) body.velocity = Vector3.zero;
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                Collider a = all[i];
                Rigidbody body = a.Body;
                if (body == null) continue;
                for (int j = 0; j < all.Length; j++)
                {
                    Collider b = all[j];
                    // A pair of two bodies is met once, from the first of them.
                    if (j == i || b.Body == body || (b.Body != null && j < i) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (s_Contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    else if (!body.isKinematic)
                    {
                        Send(a, "OnCollisionEnter", new Collision(b));
                        Send(b, "OnCollisionEnter", new Collision(a));
                    }
                }
            }
            s_Contacts = now;
        }

        static void Send(Collider to, string message, object arg)
        {
            Host.SendMessage(to.gameObject, message, arg);
            Rigidbody body = to.Body;
            if (body != null && body.gameObject != to.gameObject) Host.SendMessage(body.gameObject, message, arg);
        }
    }
}
