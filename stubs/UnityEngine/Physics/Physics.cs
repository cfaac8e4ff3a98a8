// Stand-in for Unity's Physics (engine stand-in: the fixed step with plain contacts, rays and spheres against collider boxes).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Contacts, rays and overlaps test only axis-aligned collider boxes, so results near rotated,
    /// round or mesh shapes differ from Unity's, and contacts push bodies apart without friction or
    /// spin.
    /// </summary>
    public static class Physics
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static readonly PhysicsContacts s_Contacts = new PhysicsContacts("", 3, false);
        private static readonly PhysicsContacts s_Contacts2D = new PhysicsContacts("2D", 2, true);

        internal static void InternalStep(float dt)
        {
            foreach (Rigidbody rb in Live<Rigidbody>())
                rb.Integrate(dt);
            foreach (Rigidbody2D rb in Live<Rigidbody2D>())
                rb.Integrate(dt);

            List<PhysicsContacts.Shape> shapes = new List<PhysicsContacts.Shape>();
            foreach (Collider c in Colliders())
            {
                Rigidbody rb = c.attachedRigidbody;
                shapes.Add(new PhysicsContacts.Shape(c, rb, rb != null && !rb.isKinematic, c.isTrigger, rb != null ? rb.mass : 0f, c.WorldBounds,
                    () => new Collision(c), () => rb.velocity, (d, dv) => rb.Push(d, dv)));
            }
            s_Contacts.Step(shapes);

            shapes.Clear();
            foreach (Collider2D c in Physics2D.Colliders())
            {
                Rigidbody2D rb = c.attachedRigidbody;
                shapes.Add(new PhysicsContacts.Shape(c, rb, rb != null && !rb.isKinematic, c.isTrigger, rb != null ? rb.mass : 0f, c.WorldBounds,
                    () => new Collision2D(), () => rb.velocity, (d, dv) => rb.Push(d, dv)));
            }
            s_Contacts2D.Step(shapes);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len > 0f)
            {
                Vector3 dir = direction / len;
                foreach (Collider c in Colliders())
                {
                    float t;
                    Vector3 normal;
                    Bounds b = c.WorldBounds();
                    // The hit point lies on the box face where the ray enters, so the normal
                    // always points along a world axis, even for a rotated or round collider,
                    // unlike Unity.
                    if ((layerMask & (1 << c.gameObject.layer)) != 0 && Slab(origin, dir, b.min, b.max, 3, out t, out normal) && t >= 0f && t <= maxDistance)
                        hits.Add(new RaycastHit { collider = c, point = origin + dir * t, normal = normal, distance = t });
                }
                hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (Collider.Clamp(position, c.WorldBounds()) - position).sqrMagnitude <= radius * radius)
                    found.Add(c);
            }
            return found.ToArray();
        }

        internal static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in GameObject.all)
            {
                if (go.activeInHierarchy)
                    list.AddRange(go.GetComponents<T>());
            }
            return list;
        }

        private static List<Collider> Colliders()
        {
            return Live<Collider>().FindAll(c => c.enabled);
        }

        internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, int dims, out float enter, out Vector3 normal)
        {
            enter = float.NegativeInfinity;
            normal = Vector3.zero;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < dims; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di, side = -1f;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                    side = 1f;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    normal = new Vector3(i == 0 ? side : 0f, i == 1 ? side : 0f, i == 2 ? side : 0f);
                }
                exit = Mathf.Min(exit, t2);
                if (enter > exit)
                    return false;
            }
            return exit >= 0f;
        }
    }
}
