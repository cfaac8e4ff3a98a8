// Stand-in for Unity's BoxCollider2D (engine stand-in).
namespace UnityEngine
{
    /// <summary>
    /// When rotated, it collides as its enclosing axis-aligned box.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Bounds WorldBounds()
        {
            return Collider.Box(transform, new Vector3(offset.x, offset.y, 0f), new Vector3(size.x, size.y, 0f));
        }
    }
}
