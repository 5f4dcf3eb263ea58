// Stand-in for the Unity engine (UnityEngine): ParticleSystem. No particles are simulated (particleCount is 0); the play state
// and the module settings are kept. The modules are views onto their system, as in Unity, so setting through a copy works.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_SimulationSpeed = 1f;
        [SerializeField] private bool m_EmissionEnabled = true;
        private bool m_Playing, m_Paused;

        public bool isPlaying => m_Playing && !m_Paused;
        public bool isStopped => !m_Playing && !m_Paused;
        public int particleCount => 0;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public void Play(bool withChildren = true)
        {
            m_Playing = true;
            m_Paused = false;
            if (withChildren) ForChildren(ps => ps.Play(false));
        }

        public void Stop(bool withChildren = true)
        {
            m_Playing = false;
            m_Paused = false;
            if (withChildren) ForChildren(ps => ps.Stop(false));
        }

        // Fast-forwards and leaves the system paused, as Unity does.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            m_Playing = true;
            m_Paused = true;
            if (withChildren) ForChildren(ps => ps.Simulate(t, false, restart, fixedTimeStep));
        }

        private void ForChildren(System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                if (ps != this) action(ps);
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float simulationSpeed { get => m_System.m_SimulationSpeed; set => m_System.m_SimulationSpeed = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get => m_System.m_EmissionEnabled; set => m_System.m_EmissionEnabled = value; }
        }
    }
}
