// Stand-in for Unity's Collider (engine stand-in: a world box from the transform; a moving body is put out of a solid
// one along the axis of least overlap, losing its spin; no bounce).
namespace UnityEngine
{
    /// <summary>
    /// Every collider is reduced to an axis-aligned world box, and Box makes that box enclose the
    /// scaled, rotated local box, so a rotated cube collides and blocks rays as a larger box than
    /// it would in Unity.
    /// </summary>
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return Attached<Rigidbody>(transform); } }

        public Bounds bounds { get { return WorldBounds(); } }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return Clamp(position, bounds);
        }

        internal abstract Bounds WorldBounds();

        internal static T Attached<T>(Transform transform) where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T rb = t.GetComponent<T>();
                if (rb != null)
                    return rb;
            }
            return null;
        }

        internal static Transform BodyOrSelf<T>(Component collider) where T : Component
        {
            if (collider == null)
                return null;
            T rb = Attached<T>(collider.transform);
            return rb != null ? rb.transform : collider.transform;
        }

        internal static Vector3 Clamp(Vector3 p, Bounds b)
        {
            Vector3 min = b.min, max = b.max;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale;
            Vector3 e = Abs(t.rotation * new Vector3(size.x * s.x, 0f, 0f)) + Abs(t.rotation * new Vector3(0f, size.y * s.y, 0f))
                + Abs(t.rotation * new Vector3(0f, 0f, size.z * s.z));
            return new Bounds(t.TransformPoint(center), e);
        }

        internal static Bounds PointsBox(Transform t, Vector3[] points)
        {
            if (points == null || points.Length == 0)
                return Box(t, Vector3.zero, Vector3.one);
            Vector3 min = points[0], max = points[0];
            foreach (Vector3 p in points)
            {
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
            return Box(t, (min + max) * 0.5f, max - min);
        }

        private static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }
}
