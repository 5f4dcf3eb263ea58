using Assets.QuaneRio.FixedPoint;

namespace Assets.QuaneRio.Sphere2D
{
    /// <summary>
    /// Adds a force to a particle each step it is registered for.
    /// </summary>
    public interface IParticleForceGenerator
    {
        void UpdateForce(S2Particle particle, Fixed32 duration);
    }
}
