using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// The state machine of an actor (troop, tower or projectile); its coroutines run on the
    /// given MonoBehaviour (the actor's ActorStateMachineHolder).
    /// </summary>
    public class ActorStateMachine : StateMachine<Actor>
    {
        public ActorStateMachine(Actor owner, MonoBehaviour runner) : base(owner, runner)
        {
        }
    }
}
