/*
 * Pushes a troop away after a meteor hit, then hands control back to whatever state it was in. The
 * HitMeteor telegram gives the knockback calculator its centre and outer radius; Enter starts the
 * knockback, clears steering and plays the knockback animation for living actors. Execute ticks
 * the calculator each frame and reverts to the previous state once it reports the end, and Exit
 * leaves a small forward velocity.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;
using System;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    [Serializable]
    internal class State_HitMeteor : AbstractTroopState, IState<Actor>
    {
        public const float WaitingInterval = 5f;

        private readonly KnockbackCalculator knockback 
            = new KnockbackCalculator(WaitingInterval, KnockbackType.Meteor);

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            knockback.EnterKnockbackState(owner);
            owner.Steering.Clear();
            if (owner.Alive) {
                AnimController.Initialize(owner)
                    .SetKnockback();
            }
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            knockback.Tick(owner, dt);
            if (knockback.IsFinish(owner)) {
                fsm.RevertToPreviousState();
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            knockback.ExitKnockbackState(owner);
            var dir = owner.Transform.forward;
            const float moveSpeed = 0.1F;
            var changedVelocity = (dir * moveSpeed);
            owner.PhysicsComponent.velocity = changedVelocity;
        }
        
        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
        }

        /// <summary>
        /// Only HitMeteor is consumed; centre and radius come straight from the telegram, unlike
        /// the simple knockback state, which derives them from position and mass.
        /// </summary>
        public bool OnMessage(Actor receiver, Telegram msg)
        {
            if (msg.msgtype != TelegramType.HitMeteor)
                return false;
            
            var ex = (MessageExtra_HitMeteor)msg.extra;
            knockback.Initialize(ex.center, ex.outerRadius);
            return true;
        }
    }
}
