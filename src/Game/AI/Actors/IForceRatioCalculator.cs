using UnityEngine;

namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// The knockback force on a target from a blast at a centre with a given reach.
    /// </summary>
    public interface IForceRatioCalculator
    {
        void Initialize(Vector3 center, float radius);
        Vector3 CalculateForce(Vector3 target);
    }
}
