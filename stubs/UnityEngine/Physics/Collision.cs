// Stand-in for Unity's Collision and Collision2D (what a collision message tells about the other side).
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get; private set; }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }

        internal Collision(Collider other)
        {
            collider = other;
            rigidbody = other.attachedRigidbody;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }

        internal Collision2D(Collider2D other)
        {
            collider = other;
        }
    }
}
