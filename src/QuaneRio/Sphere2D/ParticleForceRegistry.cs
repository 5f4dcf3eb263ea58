/*
 * Keeps particle/generator pairs in a list. On each UpdateForces call it hands every generator its
 * particle and the step duration, in the order the pairs were added.
 */
using System.Collections.Generic;
using Assets.QuaneRio.FixedPoint;

namespace Assets.QuaneRio.Sphere2D
{
    /// <summary>
    /// The particle/generator pairs that act every step until removed or cleared.
    /// </summary>
    public class ParticleForceRegistry
    {
        /// <summary>
        /// A struct, so each read copies it; this is harmless because the fields are only read,
        /// never changed through the copy.
        /// </summary>
        struct Registration
        {
            public S2Particle particle;
            public IParticleForceGenerator fg;
        }

        readonly List<Registration> registrations = new List<Registration>();

        public int Count { get { return registrations.Count; } }

        public void Add(S2Particle particle, IParticleForceGenerator fg)
        {
            // No duplicate check: adding the same pair twice applies its force twice per step.
            registrations.Add(new Registration { particle = particle, fg = fg });
        }

        public void Remove(S2Particle particle, IParticleForceGenerator fg)
        {
            // Matches by reference and removes every matching copy of the pair; an unknown pair
            // changes nothing.
            registrations.RemoveAll(r => r.particle == particle && r.fg == fg);
        }

        public void Clear()
        {
            registrations.Clear();
        }

        public void UpdateForces(Fixed32 duration)
        {
            for (int i = 0; i < registrations.Count; i++)
            {
                var r = registrations[i];
                r.fg.UpdateForce(r.particle, duration);
            }
        }
    }
}
