// Stand-in for Unity's PolygonCollider2D (engine stand-in: the box of its points, else a unit box).
namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points;

        internal override Bounds WorldBounds()
        {
            Vector3[] p = null;
            if (points != null)
            {
                p = new Vector3[points.Length];
                for (int i = 0; i < p.Length; i++)
                    p[i] = new Vector3(points[i].x + offset.x, points[i].y + offset.y, 0f);
            }
            else
            {
                p = new[] { new Vector3(offset.x - 0.5f, offset.y - 0.5f, 0f), new Vector3(offset.x + 0.5f, offset.y + 0.5f, 0f) };
            }
            return Collider.PointsBox(transform, p);
        }
    }
}
