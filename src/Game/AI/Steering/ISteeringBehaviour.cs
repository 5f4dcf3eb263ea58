using UnityEngine;

namespace Assets.Game.AI.Steering
{
    /// <summary>
    /// One steering behaviour: computes the force it wants applied to an actor, either on its
    /// own (NoTarget) or toward a target position (SingleTarget).
    /// </summary>
    public interface ISteeringBehaviour
    {
        BehaviourType Type { get; }
        BehaviourCatetory Category { get; }

        Vector3 Calculate(ISteeringBehaviourActor actor);
        Vector3 Calculate(ISteeringBehaviourActor actor, Vector3 targetPos);

        void OnGizmoDraw(Transform tr, ISteeringBehaviourActor actor);
        void OnGizmoDraw(Transform tr, ISteeringBehaviourActor actor, Vector3 targetPos);
    }
}
