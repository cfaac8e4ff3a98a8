// Stand-in for Unity's Plane (engine stand-in, no renderer).
namespace UnityEngine
{
    public struct Plane
    {
        /// <summary>
        /// Private here; Unity's Plane exposes normal and distance publicly.
        /// </summary>
        private Vector3 normal;
        private float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, normal);
            float ndot = -Vector3.Dot(ray.origin, normal) - distance;
            if (Mathf.Approximately(vdot, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
