/*
 * Runs a transform fixer for an actor only while it idles: Enter binds the fixer to the actor,
 * Execute updates it each frame, and Exit unbinds it so it stops acting once the actor leaves this
 * state. No telegrams are handled here.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using System;

namespace Assets.Game.AI.Actors
{
    [Serializable]
    public class State_Idle : IState<Actor>
    {
        private EntityTransformFixer fixer = new EntityTransformFixer();

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            fixer.Entity = owner;
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            fixer.Update();
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            fixer.Entity = null;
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
