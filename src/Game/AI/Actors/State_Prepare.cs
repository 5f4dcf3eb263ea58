/*
 * A one-frame staging state: Enter hides the actor, the first Execute moves straight to the state
 * named in the constructor, and Exit shows the actor again, so the actor stays hidden only until
 * that first update.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;

namespace Assets.Game.AI.Actors
{
    public class State_Prepare : IState<Actor>
    {
        private string nextStateName;
        
        public State_Prepare(string next)
        {
            nextStateName = next;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            owner.HideEntity();
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            // Move Next State.
            fsm.ChangeState(nextStateName);
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            owner.ShowEntity();
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
            // Do nothing.
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }
    }

}
