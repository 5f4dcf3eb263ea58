/*
 * Tower death state. On Enter it plays the tower's destroy effect and starts a coroutine that
 * hides the status bar after the delay from CommonSettings; every other callback does nothing.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Installers;
using Assets.Game.Towers;
using System.Collections;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    class State_TowerDestroy : IState<Actor>
    {
        private ITower tower;

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            // Looked up on every Enter rather than cached.
            this.tower = owner.GetComponent<ITower>();
            Debug.Assert(tower != null, "cannot find tower component");

            this.tower.PlayDestroyEffect();

            // 해당 타워의 상태바가 파괴 이펙트보다 늦게 사라지는 것.
            var delay = CommonSettings.Instance.delay_hideTowerStatusBarAfterDead;
            fsm.StartCoroutine(BeginDelayedHideStatusBar(owner, delay));
        }

        private IEnumerator BeginDelayedHideStatusBar(Actor owner, float delay)
        {
            // The delay is in seconds, measured by WaitForSeconds and therefore scaled by
            // Time.timeScale.
            yield return new WaitForSeconds(delay);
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
