// Stand-in for Unity's Physics2D (engine stand-in: gravity and rays against 2D collider boxes in x/y).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Rays test axis-aligned collider boxes and set no hit normal, unlike Unity, which fills it
    /// in.
    /// </summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            RaycastHit2D best = default(RaycastHit2D);
            float len = direction.magnitude;
            if (len <= 0f)
                return best;
            Vector3 o = new Vector3(origin.x, origin.y, 0f), dir = new Vector3(direction.x / len, direction.y / len, 0f);
            foreach (Collider2D c in Colliders())
            {
                float t;
                Vector3 normal;
                Bounds b = c.WorldBounds();
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !Physics.Slab(o, dir, b.min, b.max, 2, out t, out normal))
                    continue;
                t = Mathf.Max(t, 0f);
                if (t <= distance && (best.collider == null || t < best.distance))
                    best = new RaycastHit2D { collider = c, point = origin + new Vector2(dir.x, dir.y) * t, distance = t };
            }
            return best;
        }

        internal static List<Collider2D> Colliders()
        {
            return Physics.Live<Collider2D>().FindAll(c => c.enabled);
        }
    }
}
