/*
 * Tower attack state that keeps chasing a target and fires whenever both the actor's fire timer
 * and the CommanderTower are ready. Shots alternate between the main turret with the actor's
 * default projectile and the sub turret with projectile index 1. It falls back to the wait state
 * as soon as the chaser leaves the actor without a target, and it clears the target on Exit.
 */
using Assets.Game.AI.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Towers;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    public class State_TowerAttack_Commander : IState<Actor>, ITowerAttackState
    {
        private string waitStateName;
        private CommanderTower commander;
        /// <summary>
        /// Counts shots across all entries into this state. It is not reset in Enter, so the turret
        /// alternation continues where it stopped.
        /// </summary>
        private int firecount = 0;
        private readonly AttackTargetChaser chaser = new AttackTargetChaser();

        public State_TowerAttack_Commander()
        {
        }

        public void Initialize(string wait)
        {
            this.waitStateName = wait;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            if (commander == null)
            {
                // The CommanderTower component is looked up on the first Enter only and then
                // cached.
                this.commander = owner.GetComponent<CommanderTower>();
            }

            Debug.Assert(commander != null, "cannot find commander component");
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            // 타겟이 사라지면 타겟팅 상태로 전이.
            chaser.UpdateTarget(owner);

            if (owner.targetEnt == null)
            {
                fsm.ChangeState(this.waitStateName);
                return;
            }

            // The commander is given the current target on every tick, before any firing check.
            commander.SetMainTarget(owner.targetEnt);

            if (owner.fireTimer.CanFire() && commander.CanFire())
            {
                // Zeroing the timer starts the next cooldown, so only one shot goes out per ready
                // period.
                owner.fireTimer.SetZero();
                TowerHelper.PlayFireSfx(owner);

                // Even counts use the main turret and odd counts the sub turret, so counts 0, 1, 2
                // fire main, sub, main.
                if (firecount % 2 == 0)
                {
                    // 포신 하나만 돌아간다.
                    var firepos = commander.FireMainTurret();
                    EntityType projType = owner.ProjectileType;

                    var proj = AttackStateUtility.FireProjectile(
                        owner,
                        owner.targetEnt,
                        projType,
                        firepos);
                }
                else
                {
                    // 지대공 : 유도탄.
                    var firepos = commander.FireSubTurret();
                    EntityType projType = owner.GetProjectile(idx: 1);

                    var proj = AttackStateUtility.FireProjectile(
                        owner,
                        owner.targetEnt,
                        projType,
                        firepos);
                }

                firecount++;
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            owner.targetEnt = null;
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
            AttackStateUtility.OnDrawGizmos(fsm, owner);
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }
    }
}
