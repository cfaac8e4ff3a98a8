// Stand-in for Unity's Rigidbody (engine stand-in: plain integration, inertia taken as the mass, plain contacts that take its spin).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        private const float AngularDrag = 0.05f;
        /// <summary>
        /// Angular velocity stays private here, while Unity's Rigidbody exposes it as
        /// angularVelocity.
        /// </summary>
        private Vector3 m_AngularVelocity, m_Accel, m_AngAccel;

        private float SafeMass { get { return mass > 0f ? mass : 1f; } }

        /// <summary>
        /// No ForceMode argument: every call acts as Unity's ForceMode.Force, adding force over
        /// mass to the acceleration used in the next Integrate.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            m_Accel += force / SafeMass;
        }

        public void AddTorque(Vector3 torque)
        {
            m_AngAccel += torque / SafeMass;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
            AddTorque(Vector3.Cross(position - transform.position, force));
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 dir = transform.position - explosionPosition;
            float dist = dir.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 0f ? dir / dist : Vector3.up) * explosionForce * falloff);
        }

        internal void Integrate(float dt)
        {
            Vector3 accel = m_Accel, angAccel = m_AngAccel;
            m_Accel = m_AngAccel = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                accel += Physics.gravity;
            }
            Vector3 v = Hold((velocity + accel * dt) * Mathf.Clamp01(1f - drag * dt));
            Vector3 w = (m_AngularVelocity + angAccel * dt) * Mathf.Clamp01(1f - AngularDrag * dt);
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            float speed = w.magnitude;
            // A fixed cap of 7 rad/s, matching Unity's default maxAngularVelocity, which Unity
            // lets scripts change.
            if (speed > 7f)
            {
                w *= 7f / speed;
                speed = 7f;
            }
            velocity = v;
            m_AngularVelocity = w;
            transform.position += v * dt;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
            }
        }

        // A contact: moved out by d and its velocity changed by dv on the axes it may move along; friction takes its spin.
        internal void Push(Vector3 d, Vector3 dv)
        {
            transform.position += Hold(d);
            velocity += Hold(dv);
            m_AngularVelocity = Vector3.zero;
        }

        private Vector3 Hold(Vector3 v)
        {
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }
    }
}
