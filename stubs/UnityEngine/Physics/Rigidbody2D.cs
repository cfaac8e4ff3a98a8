// Stand-in for Unity's Rigidbody2D (engine stand-in: plain integration in x/y, rotation about z, inertia taken as the mass, plain contacts that take its spin).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        private const float AngularDrag = 0.05f;
        private Vector2 m_Accel;
        private float m_AngAccel;

        private float InvMass { get { return mass > 0f ? 1f / mass : 1f; } }

        public void AddForce(Vector2 force)
        {
            m_Accel += force * InvMass;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            m_AngAccel += torque * InvMass * Mathf.Rad2Deg;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            AddForce(force);
            Vector3 p = transform.position;
            AddTorque((position.x - p.x) * force.y - (position.y - p.y) * force.x);
        }

        internal void Integrate(float dt)
        {
            Vector2 accel = m_Accel;
            float angAccel = m_AngAccel;
            m_Accel = Vector2.zero;
            m_AngAccel = 0f;
            if (isKinematic)
            {
                return;
            }
            Vector2 v = Hold(velocity + (accel + Physics2D.gravity * gravityScale) * dt);
            float w = (angularVelocity + angAccel * dt) * (1f / (1f + dt * AngularDrag));
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) w = 0f;
            velocity = v;
            angularVelocity = w;
            transform.position += new Vector3(v.x * dt, v.y * dt, 0f);
            if (w != 0f)
            {
                transform.rotation = Quaternion.AngleAxis(w * dt, Vector3.forward) * transform.rotation;
            }
        }

        // A contact: moved out by d and its velocity changed by dv on the axes it may move along; friction takes its spin.
        internal void Push(Vector3 d, Vector3 dv)
        {
            transform.position += (Vector3)Hold(d);
            velocity += Hold(dv);
            angularVelocity = 0f;
        }

        private Vector2 Hold(Vector2 v)
        {
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            return v;
        }
    }
}
