using UnityEngine;

namespace Assets.Game.AI.Steering
{
    /// <summary>
    /// What a steering behaviour reads of the actor it steers.
    /// </summary>
    public interface ISteeringBehaviourActor
    {
        Vector3 CurrentPosition3D { get; }
        Vector3 CurrentVelocity3D { get; }
        Vector3 Heading3D { get; }
        float Speed { get; }
        float MaxSpeed { get; }
    }
}
