// Stand-in for the Unity engine (UnityEngine): colliders, a trigger overlap test after each frame, raycasts, Rigidbody as a store.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each step, live trigger colliders are tested against all other colliders and started or
    /// ended overlaps become OnTriggerEnter and OnTriggerExit messages. Rays are cast against the
    /// same shapes. Boxes are reduced to their axis-aligned bounds and spheres are kept as spheres.
    /// </summary>
    public class Collider : Component
    {
        static int nextId;
        [System.NonSerialized] internal readonly int id = ++nextId;
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger;

        // World-space shape: a box (centre, half extents of its axis-aligned bounds) or a sphere (radius >= 0).
        internal virtual void Shape(out Vector3 c, out Vector3 ext, out float radius) { c = transform.position; ext = Vector3.zero; radius = -1; }
        internal bool Live => !engDestroyed && _enabled && engGo.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override void Shape(out Vector3 c, out Vector3 ext, out float radius)
        {
            var t = transform;
            c = t.TransformPoint(center);
            Vector3 h = Vector3.Scale(size, t.lossyScale) * 0.5f;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
            // A rotated box becomes the axis-aligned box that encloses it, whereas Unity tests the
            // oriented box itself. For example, a unit cube turned 45 degrees about y gets half
            // extents of about 0.71 in x and z instead of 0.5.
            ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            radius = -1;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override void Shape(out Vector3 c, out Vector3 ext, out float r)
        {
            c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            ext = new Vector3(r, r, r);
        }
    }

    public enum ForceMode { Acceleration = 5 }

    /// <summary>A store only: no physics simulation; forces are accepted and ignored.</summary>
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float maxAngularVelocity = 7;
        public void AddForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        const float Eps = 1e-4f;
        static Dictionary<long, (Collider a, Collider b)> pairs = new Dictionary<long, (Collider, Collider)>();

        internal static void Reset() => pairs.Clear();

        struct Shaped { public Collider col; public Vector3 c, ext; public float r; }

        static List<Shaped> Active()
        {
            var list = new List<Shaped>();
            foreach (var col in Engine.colliders)
            {
                if (!col.Live) continue;
                var s = new Shaped { col = col };
                col.Shape(out s.c, out s.ext, out s.r);
                list.Add(s);
            }
            return list;
        }

        static bool Overlap(in Shaped a, in Shaped b)
        {
            if (a.r >= 0 && b.r >= 0) return (a.c - b.c).magnitude < a.r + b.r - Eps;
            if (a.r >= 0 || b.r >= 0)
            {
                Shaped s = a.r >= 0 ? a : b, box = a.r >= 0 ? b : a;
                Vector3 min = box.c - box.ext, max = box.c + box.ext;
                var p = new Vector3(Mathf.Clamp(s.c.x, min.x, max.x), Mathf.Clamp(s.c.y, min.y, max.y), Mathf.Clamp(s.c.z, min.z, max.z));
                return (p - s.c).magnitude < s.r - Eps;
            }
            return Mathf.Abs(a.c.x - b.c.x) < a.ext.x + b.ext.x - Eps && Mathf.Abs(a.c.y - b.c.y) < a.ext.y + b.ext.y - Eps
                && Mathf.Abs(a.c.z - b.c.z) < a.ext.z + b.ext.z - Eps;
        }

        /// <summary>After LateUpdate: pairs (one a trigger) that start or stop overlapping get OnTriggerEnter/OnTriggerExit on both sides.</summary>
        internal static void Step()
        {
            // No Rigidbody is needed here for a pair to count, whereas Unity sends trigger
            // messages only when one of the two colliders has a Rigidbody attached.
            var act = Active();
            var now = new Dictionary<long, (Collider, Collider)>();
            for (int i = 0; i < act.Count; i++)
            {
                if (!act[i].col.isTrigger) continue;
                for (int j = 0; j < act.Count; j++)
                {
                    if (j == i || act[j].col.isTrigger && j < i || !Overlap(act[i], act[j])) continue;
                    Collider a = act[i].col, b = act[j].col;
                    if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
                    if (a.id > b.id) (a, b) = (b, a);
                    now[((long)a.id << 32) | (uint)b.id] = (a, b);
                }
            }
            var old = pairs;
            pairs = now;
            foreach (var kv in old)
                if (!now.ContainsKey(kv.Key)) { Send(kv.Value.a, kv.Value.b, Engine.Msg.OnTriggerExit); Send(kv.Value.b, kv.Value.a, Engine.Msg.OnTriggerExit); }
            foreach (var kv in now)
                if (!old.ContainsKey(kv.Key)) { Send(kv.Value.Item1, kv.Value.Item2, Engine.Msg.OnTriggerEnter); Send(kv.Value.Item2, kv.Value.Item1, Engine.Msg.OnTriggerEnter); }
        }

        // The message goes to the collider's object (no collider has a Rigidbody on an object above it).
        static void Send(Collider to, Collider other, Engine.Msg msg)
        {
            if (to.engDestroyed || !to.gameObject.activeInHierarchy) return;
            foreach (var mb in to.gameObject.GetComponents<MonoBehaviour>()) if (!mb.engDestroyed) Engine.Send(mb, msg, other);
        }

        /// <summary>Nearest hit along the ray (no object is on the Ignore Raycast layer); colliders that contain the origin are not hit (as in Unity).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var s in Active())
            {
                float t = s.r >= 0 ? HitSphere(origin, d, s.c, s.r) : HitBox(origin, d, s.c - s.ext, s.c + s.ext);
                if (t < 0 || t > best) continue;
                best = t; found = true;
                hitInfo = new RaycastHit { collider = s.col };
            }
            return found;
        }

        static float HitBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Mathf.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) return -1; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return tmin;
        }

        static float HitSphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r;
            if (cc <= 0) return -1;
            float disc = b * b - cc;
            return disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
        }
    }
}
