// Stand-in for Unity's CapsuleCollider (engine stand-in: upright along y).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        private const float Radius = 0.5f, Height = 2f;

        internal override Bounds WorldBounds()
        {
            return Box(transform, center, new Vector3(Radius * 2f, Mathf.Max(Height, Radius * 2f), Radius * 2f));
        }
    }
}
