// Stand-in for Unity's Collision and Collision2D (what a collision message tells about the other side).
namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly Rigidbody m_Rigidbody;
        public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }

        internal Collision(Collider other)
        {
            m_Collider = other;
            m_Rigidbody = other.attachedRigidbody;
        }
    }

    public class Collision2D
    {
    }
}
