// Stand-in for the Unity engine (UnityEngine): Rigidbody. No collision world: each physics step integrates the
// accumulated forces and gravity into the velocity (force / mass * dt), applies linear drag as PhysX does, honours the
// position constraints and moves the transform.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        [SerializeField] float m_Mass = 1f;
        [NonSerialized] Vector3 m_force, m_velocityChange;

        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(1e-7f, value); }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: m_force += force; break;
                case ForceMode.Acceleration: m_force += force * m_Mass; break;
                case ForceMode.Impulse: m_velocityChange += force / m_Mass; break;
                case ForceMode.VelocityChange: m_velocityChange += force; break;
            }
        }

        internal void PhysicsStep(float dt)
        {
            Vector3 f = m_force, dv = m_velocityChange;
            m_force = m_velocityChange = Vector3.zero;
            if (isKinematic) return;
            var v = velocity + f / m_Mass * dt + dv;
            if (useGravity) v += Gravity * dt;
            v *= 1f / (1f + drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            velocity = v;
            transform.position += v * dt;
        }
    }
}
