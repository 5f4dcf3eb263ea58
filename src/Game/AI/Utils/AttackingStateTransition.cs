/*
 * While an actor is attacking, makes it harder to push by doubling its drag and multiplying its
 * mass by ten, and restores the saved values on Exit. Enter must be followed by Exit before the
 * next Enter, because a second Enter would save the already scaled values.
 */
using Assets.Game.Core;
using Assets.Game.Entities;

namespace Assets.Game.AI.Utils
{
    /// <summary>
    /// applied during attacking
    /// </summary>
    class AttackingStateTransition : IStateTransition
    {
        float prevMoveDrag = 0;
        float prevMass = 0;

        const float fixedMoveDragFactor = 2.0f;
        const float fixedMassFactor = 10.0f;

        public void Enter(Actor owner)
        {
            prevMoveDrag = owner.PhysicsComponent.drag;
            owner.PhysicsComponent.drag = prevMoveDrag * fixedMoveDragFactor;

            prevMass = owner.PhysicsComponent.mass;
            owner.PhysicsComponent.mass = prevMass * fixedMassFactor;
        }

        public void Exit(Actor owner)
        {
            owner.PhysicsComponent.drag = prevMoveDrag;
            owner.PhysicsComponent.mass = prevMass;
        }
    }
}
