/*
 * Pushes a troop back after a projectile hit, then returns it to its previous state. The Knockback
 * telegram sets the push centre and radius; Enter starts the knockback, clears steering and plays
 * the knockback animation for living actors. Execute ticks the calculator until it reports the end
 * and then reverts, and Exit ends the knockback and sets a slow forward drift.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;
using System;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    [Serializable]
    internal class State_Knockback : AbstractTroopState, IState<Actor>
    {
        public const float WaitingInterval = 5f;

        private readonly KnockbackCalculator knockback 
            = new KnockbackCalculator(WaitingInterval, KnockbackType.Simple);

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

        /// <summary>
        /// Velocity is replaced by a push of 0.1 along the actor's facing rather than set to zero.
        /// </summary>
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

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            if (msg.msgtype != TelegramType.Knockback) {
                return false;
            }
            var ex = (MessageExtra_Knockback)msg.extra;
            const float multiplier = 1.5F;

            float mass = receiver.PhysicsComponent.mass;
            Vector3 center;
            float outerRadius;
            // The centre sits one dir vector behind the impact point and the radius scales with
            // mass; e.g. pos (5,0,5), dir (1,0,0) and mass 2 give centre (4,0,5) and radius 3.
            center = ex.pos - ex.dir;
            outerRadius = multiplier * mass;
            knockback.Initialize(center, outerRadius);
            return true;
        }
    }
}
