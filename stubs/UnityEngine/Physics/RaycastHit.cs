// Stand-in for Unity's RaycastHit and RaycastHit2D.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform
        {
            get
            {
                if (collider == null)
                    return null;
                Rigidbody rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider { get; internal set; }
        public Transform transform
        {
            get
            {
                if (collider == null)
                    return null;
                Rigidbody2D rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
