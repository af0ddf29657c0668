// Stand-in for the engine: plain physics, no bodies or forces. A collider is a box (center and size
// in its object's space) whose world bounds are the box around its transformed corners. Each frame,
// pairs of enabled colliders on active objects whose bounds begin to overlap send OnTriggerEnter
// (one of them a trigger) or OnCollisionEnter (both solid) to the scripts of both objects, and
// OnTriggerExit / OnCollisionExit when they stop. A collider that is disabled, deactivated or
// destroyed leaves its contacts without a message, as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 min, max;
                WorldBox(out min, out max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3(
                    ((i & 1) == 0 ? -0.5f : 0.5f) * size.x,
                    ((i & 2) == 0 ? -0.5f : 0.5f) * size.y,
                    ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
                Vector3 p = t.TransformPoint(corner);
                min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
        }

        internal bool Live
        {
            get { return !m_Destroyed && enabled && !m_GameObject.m_IsAsset && m_GameObject.activeInHierarchy; }
        }
    }

    public class Collision
    {
        readonly Collider m_Collider;

        internal Collision(Collider other)
        {
            m_Collider = other;
        }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public GameObject gameObject
        {
            get { return m_Collider.gameObject; }
        }

        public Transform transform
        {
            get { return m_Collider.transform; }
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Vector3 point
        {
            get { return m_Point; }
        }

        public float distance
        {
            get { return m_Distance; }
        }

        public Transform transform
        {
            get { return m_Collider == null ? null : m_Collider.transform; }
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        // The overlapping pairs of the last frame, the older collider first.
        internal static Dictionary<(int, int), (Collider, Collider)> s_Contacts = new Dictionary<(int, int), (Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest collider box the ray enters within maxDistance; a box holding the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Vector3 min, max;
                // The ray is tested against the collider's axis-aligned world bounds, not the
                // rotated box, so for a rotated collider the hit point and distance can fall in an
                // empty corner of those bounds; Unity's box collider raycast tests the oriented
                // box itself.
                c.WorldBox(out min, out max);
                float enter;
                if (RayEntersBox(origin, dir, min, max, out enter) && enter <= best)
                {
                    best = enter;
                    hit = true;
                    hitInfo.m_Collider = c;
                    hitInfo.m_Distance = enter;
                    hitInfo.m_Point = origin + dir * enter;
                }
            }
            return hit;
        }

        static bool RayEntersBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (ds[i] == 0f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        enter = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            enter = near;
            return near >= 0f && near <= far;
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (Object o in Object.s_All)
                if (o is Collider && ((Collider)o).Live)
                    live.Add((Collider)o);
            return live;
        }

        static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
        {
            return minA.x <= maxB.x && maxA.x >= minB.x && minA.y <= maxB.y && maxA.y >= minB.y && minA.z <= maxB.z && maxA.z >= minB.z;
        }

        /// <summary>The frame's contact pass: exits for pairs that parted, then enters for new pairs.</summary>
        internal static void StepContacts()
        {
            // Overlap here compares axis-aligned world bounds and needs no Rigidbody on either
            // object, while in Unity trigger and collision messages need a Rigidbody on at least
            // one of the pair and overlap is tested on the actual collider shapes.
            List<Collider> live = LiveColliders();
            Vector3[] mins = new Vector3[live.Count], maxs = new Vector3[live.Count];
            for (int i = 0; i < live.Count; i++)
                live[i].WorldBox(out mins[i], out maxs[i]);
            Dictionary<(int, int), (Collider, Collider)> now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].m_GameObject != live[j].m_GameObject && Overlap(mins[i], maxs[i], mins[j], maxs[j]))
                        now[(live[i].m_Id, live[j].m_Id)] = (live[i], live[j]);
            Dictionary<(int, int), (Collider, Collider)> before = s_Contacts;
            s_Contacts = now;
            foreach (KeyValuePair<(int, int), (Collider, Collider)> pair in before)
                if (!now.ContainsKey(pair.Key) && pair.Value.Item1.Live && pair.Value.Item2.Live)
                    Notify(pair.Value.Item1, pair.Value.Item2, "Exit");
            foreach (KeyValuePair<(int, int), (Collider, Collider)> pair in now)
                if (!before.ContainsKey(pair.Key) && pair.Value.Item1.Live && pair.Value.Item2.Live)
                    Notify(pair.Value.Item1, pair.Value.Item2, "Enter");
        }

        /// <summary>
        /// Only the Enter and Exit messages are sent; this stub never sends OnTriggerStay or
        /// OnCollisionStay, which Unity sends for each physics step a contact lasts.
        /// </summary>
        static void Notify(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Lifecycle.SendToObject(a.m_GameObject, "OnTrigger" + phase, b);
                Lifecycle.SendToObject(b.m_GameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Lifecycle.SendToObject(a.m_GameObject, "OnCollision" + phase, new Collision(b));
                Lifecycle.SendToObject(b.m_GameObject, "OnCollision" + phase, new Collision(a));
            }
        }
    }
}
