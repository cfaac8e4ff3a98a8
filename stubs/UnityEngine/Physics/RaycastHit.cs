// Stand-in for Unity's RaycastHit and RaycastHit2D.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's RaycastHit, has no rigidbody, triangleIndex or textureCoord.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform { get { return Collider.BodyOrSelf<Rigidbody>(collider); } }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return Collider.BodyOrSelf<Rigidbody2D>(collider); } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
