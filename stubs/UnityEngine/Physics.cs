// Stand-in for UnityEngine.Physics, Collider, BoxCollider and RaycastHit (headless engine stand-in;
// see README): rays hit the box bounds of active colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A plain Collider is a unit box around its transform.
    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal virtual Vector3 BoxCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 BoxSize
        {
            get { return Vector3.one; }
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Vector3 BoxCenter
        {
            get { return m_Center; }
        }

        internal override Vector3 BoxSize
        {
            get { return m_Size; }
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Collider collider
        {
            get { return m_Collider; }
        }
    }

    public static class Physics
    {
        // Every active, enabled collider whose box the ray enters, in no particular order.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in EngineLoop.FindActive(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                float distance;
                if (c.enabled && Intersect(ray, c, out distance))
                {
                    hits.Add(new RaycastHit { m_Collider = c });
                }
            }
            return hits.ToArray();
        }

        // Slab test in the collider's local space; the ray parameter is the same in both spaces.
        private static bool Intersect(Ray ray, Collider c, out float distance)
        {
            Transform t = c.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = c.BoxCenter - c.BoxSize * 0.5f;
            Vector3 max = c.BoxCenter + c.BoxSize * 0.5f;
            // near starts at 0, so a box that already contains the ray origin counts as hit here,
            // while Unity's raycasts do not detect colliders the ray starts inside.
            double near = 0, far = double.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                double t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = (float)near;
            return near <= far;
        }
    }
}
