using System.Collections.Generic;
using Assets.QuaneRio.FixedPoint;

namespace Assets.QuaneRio.Sphere2D
{
    /// <summary>
    /// Particle/generator pairs with a lifetime: each UpdateForce applies every live pair, then
    /// takes the step from its remaining time and drops the pairs whose time has run out.
    /// </summary>
    public class DecayBasedParticleForceRegister
    {
        class Registration
        {
            public S2Particle particle;
            public IParticleForceGenerator fg;
            public Fixed32 remaining;
        }

        readonly List<Registration> registrations = new List<Registration>();

        public int Count { get { return registrations.Count; } }

        public void Add(S2Particle particle, IParticleForceGenerator fg, Fixed32 lifetime)
        {
            registrations.Add(new Registration { particle = particle, fg = fg, remaining = lifetime });
        }

        public void Clear()
        {
            registrations.Clear();
        }

        public void UpdateForce(Fixed32 duration)
        {
            for (int i = 0; i < registrations.Count; i++)
            {
                var r = registrations[i];
                r.fg.UpdateForce(r.particle, duration);
                r.remaining -= duration;
            }
            registrations.RemoveAll(r => r.remaining <= Fixed32.Zero);
        }
    }
}
