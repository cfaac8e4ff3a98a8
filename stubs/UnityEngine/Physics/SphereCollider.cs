// Stand-in for Unity's SphereCollider (engine stand-in).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// Contacts here test this cube around the scaled sphere, not the true sphere Unity tests.
        /// </summary>
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), new Vector3(r * 2f, r * 2f, r * 2f));
        }
    }
}
