/*
 * Holds a troop at the end of a match: on entry it freezes physics, compares the actor's team with
 * the world's winner team, plays a win or lose animation and hides the status bar. After that it
 * does nothing per frame and ignores every message, so the troop stays in this pose until
 * something else changes its state.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    [System.Serializable]
    public class State_TroopFinish : AbstractTroopState, IState<Actor>
    {
        /// <summary>
        /// Computed once in Enter; PlayFinishAnimation and FinishStateName both read it.
        /// </summary>
        private bool isWin;

        public State_TroopFinish()
        {

        }

        private bool IsWinner(Actor owner)
        {
            WorldModel world = WorldModel.Instance;
            // Returns true only when the world's WinnerTeam equals this actor's team, so every
            // other team gets the lose animation.
            if (world.WinnerTeam == owner.Team)
            {
                return true;
            }
            return false;
        }

        private void PlayFinishAnimation()
        {
            if (isWin)
            {
                AnimController.SetWin();
            }
            else
            {
                AnimController.SetLose();
            }
        }

        /// <summary>
        /// Gives "Win" or "Lose" to match isWin.
        /// </summary>
        private string FinishStateName
        {
            get
            {
                if (isWin)
                {
                    return "Win";
                }
                return "Lose";
            }
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            owner.PhysicsComponent.Disable();
            owner.PhysicsComponent.FixAllConstraints();

            isWin = IsWinner(owner);
            // The animation controller is initialized before isWin is used to pick the win or lose
            // clip.
            AnimController.Initialize(owner);
            PlayFinishAnimation();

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
