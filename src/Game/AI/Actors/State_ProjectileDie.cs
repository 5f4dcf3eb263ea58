/*
 * Removes a projectile from the world once two conditions hold: its hit effect no longer reports
 * remaining play, and the LifetimeAfterArrive delay has passed. Enter resets both flags and starts
 * a coroutine on the state machine for a positive delay, or marks the delay done at once. Execute
 * polls the effect and calls world.Remove when both flags are set, and Exit stops a still-running
 * coroutine so it cannot set the flag after the state is left.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using System.Collections;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    internal class State_ProjectileDie : IState<Actor>
    {
        private bool hitEffectFinish;
        private bool delayAfterArriveFinish;
        private Coroutine delayCoroutine;

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            // Wait finish anyway.
            hitEffectFinish = false;
            delayAfterArriveFinish = false;

            // Waitting the play-time of effect.
            float deTime = owner.ProjectileFacade.LifetimeAfterArrive;
            // A zero or negative delay skips the coroutine, so removal then waits only on the hit
            // effect.
            if (deTime > 0)
            {
                delayCoroutine = fsm.StartCoroutine(BeginWait(deTime));
            }
            else
            {
                delayAfterArriveFinish = true;
            }
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            if (owner.ProjectileFacade.IsHitEffectPlayingRemain == false)
            {
                // Once set, this stays true until the next Enter, even if the effect reports
                // playing again.
                hitEffectFinish = true;
            }
            
            // Wait for the remaining particle play time.
            if (hitEffectFinish && delayAfterArriveFinish) 
            {
                RemoveFromWorld(owner);
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            if (delayCoroutine != null) {
                fsm.StopCoroutine(delayCoroutine);
                delayCoroutine = null;
            }
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }

        // --------------------------------------------------------------------
        // ------------------------
        // Helpers methods
        // ------------------------
        // --------------------------------------------------------------------

        private void RemoveFromWorld(Actor owner)
        {
            var world = owner.World;
            world.Remove(owner);
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so slowing or pausing Time.timeScale stretches the
        /// delay.
        /// </summary>
        private IEnumerator BeginWait(float duration)
        {
            yield return new WaitForSeconds(duration);
            delayAfterArriveFinish = true;
        }
    }
}
