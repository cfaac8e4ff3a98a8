// Stand-in for Unity's Rigidbody2D (engine stand-in: plain integration in x/y, rotation about z, inertia taken as the mass).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        private Vector2 m_Accel, m_DeltaV;
        private float m_AngAccel, m_AngDeltaV;

        private float InvMass { get { return mass > 0f ? 1f / mass : 1f; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Force)
                m_Accel += force * InvMass;
            else
                m_DeltaV += force * InvMass;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Force)
                m_AngAccel += torque * InvMass * Mathf.Rad2Deg;
            else
                m_AngDeltaV += torque * InvMass * Mathf.Rad2Deg;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
            Vector3 p = transform.position;
            AddTorque((position.x - p.x) * force.y - (position.y - p.y) * force.x, mode);
        }

        internal void Integrate(float dt)
        {
            Vector2 accel = m_Accel, dv = m_DeltaV;
            float angAccel = m_AngAccel, angDv = m_AngDeltaV;
            m_Accel = m_DeltaV = Vector2.zero;
            m_AngAccel = m_AngDeltaV = 0f;
            if (isKinematic)
            {
                return;
            }
            Vector2 v = (velocity + (accel + Physics2D.gravity * gravityScale) * dt + dv) * (1f / (1f + dt * drag));
            float w = (angularVelocity + angAccel * dt + angDv) * (1f / (1f + dt * angularDrag));
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) w = 0f;
            velocity = v;
            angularVelocity = w;
            transform.position += new Vector3(v.x * dt, v.y * dt, 0f);
            if (w != 0f)
            {
                transform.rotation = Quaternion.AngleAxis(w * dt, Vector3.forward) * transform.rotation;
            }
        }
    }
}
