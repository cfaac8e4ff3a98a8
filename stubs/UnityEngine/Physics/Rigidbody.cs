// Stand-in for Unity's Rigidbody (engine stand-in: plain integration, inertia taken as the mass, no contacts).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        private Vector3 m_Accel, m_DeltaV, m_AngAccel, m_AngDeltaV;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            Add(ref m_Accel, ref m_DeltaV, force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            Add(ref m_AngAccel, ref m_AngDeltaV, torque, mode);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 dir = transform.position - (explosionPosition + Vector3.down * upwardsModifier);
            float dist = dir.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 0f ? dir / dist : Vector3.up) * explosionForce * falloff, mode);
        }

        private void Add(ref Vector3 perSecond, ref Vector3 now, Vector3 v, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: perSecond += v / m; break;
                case ForceMode.Acceleration: perSecond += v; break;
                case ForceMode.Impulse: now += v / m; break;
                default: now += v; break;
            }
        }

        internal void Integrate(float dt)
        {
            Vector3 accel = m_Accel, dv = m_DeltaV, angAccel = m_AngAccel, angDv = m_AngDeltaV;
            m_Accel = m_DeltaV = m_AngAccel = m_AngDeltaV = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                accel += Physics.gravity;
            }
            Vector3 v = (velocity + accel * dt + dv) * Mathf.Clamp01(1f - drag * dt);
            Vector3 w = (angularVelocity + angAccel * dt + angDv) * Mathf.Clamp01(1f - angularDrag * dt);
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            float speed = w.magnitude;
            if (speed > 7f)
            {
                w *= 7f / speed;
                speed = 7f;
            }
            velocity = v;
            angularVelocity = w;
            transform.position += v * dt;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
            }
        }
    }
}
