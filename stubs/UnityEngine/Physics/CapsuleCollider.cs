// Stand-in for Unity's CapsuleCollider (engine stand-in: upright along y).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Bounds WorldBounds()
        {
            return Box(transform, center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
        }
    }
}
