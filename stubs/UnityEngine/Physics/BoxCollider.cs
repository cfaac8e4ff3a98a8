// Stand-in for Unity's BoxCollider (engine stand-in).
namespace UnityEngine
{
    /// <summary>
    /// When rotated, it collides as its enclosing axis-aligned box.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Bounds WorldBounds()
        {
            return Box(transform, center, size);
        }
    }
}
