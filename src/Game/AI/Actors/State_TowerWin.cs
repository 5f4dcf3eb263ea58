/*
 * Tower victory state. On Enter it looks up and asserts the tower component and hides the status
 * bar, then idles and ignores ticks and messages.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Towers;

namespace Assets.Game.AI.Actors
{
    class State_TowerWin : IState<Actor>
    {
        private ITower tower;

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            // The tower is looked up on every Enter and only checked by the assert.
            this.tower = owner.GetComponent<ITower>();
            UnityEngine.Debug.Assert(this.tower != null, "cannot find tower component");

            owner.HideStatusBar();
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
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
