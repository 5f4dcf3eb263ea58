/*
 * Clears a projectile's target during every frame once that target's UniqueID is negative, so
 * later states see null rather than that entity; no telegrams are handled.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    public class State_ProjectileGlobal : IState<Actor>
    {
        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            // Do nothing yet.
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            if (owner.targetEnt != null && owner.targetEnt.UniqueID < 0) {
                owner.targetEnt = null;
            }
        }
        
        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }
    }
}
