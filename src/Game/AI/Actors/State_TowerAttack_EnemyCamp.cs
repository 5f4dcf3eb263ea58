/*
 * Tower attack state for an EnemyCamp. Each tick it updates the target through the chaser, returns
 * to the wait state when no target is left, and otherwise passes the target to the camp. Whenever
 * the fire timer allows, it fires the actor's default projectile. If a projectile was created, it
 * also fires the camp's beam at the target's hit position and turns the projectile's model.
 */
namespace Assets.Game.AI.Actors
{
    using Assets.Game.AI.Utils;
    using Assets.Game.Core;
    using Assets.Game.Entities;
    using Assets.Game.Towers;
    using UnityEngine;

    public class State_TowerAttack_EnemyCamp : IState<Actor>, ITowerAttackState
    {
        private string waitStateName;
        private EnemyCamp enemycamp;
        private readonly AttackTargetChaser chaser = new AttackTargetChaser();

        public State_TowerAttack_EnemyCamp()
        {
        }

        public void Initialize(string wait)
        {
            this.waitStateName = wait;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            if (enemycamp == null)
            {
                // Looked up on the first Enter and cached for later entries.
                this.enemycamp = owner.GetComponent<EnemyCamp>();
            }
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

            enemycamp.SetMainTarget(owner.targetEnt);

            if (owner.fireTimer.CanFire())
            {
                owner.fireTimer.SetZero();
                TowerHelper.PlayFireSfx(owner);

                var proj = AttackStateUtility.FireProjectile(
                    owner,
                    owner.targetEnt);

                // The beam and the model turn are skipped when no projectile was created, though
                // the timer has already been zeroed.
                if (proj != null)
                {
                    var targetpos = owner.targetEnt.GetAnyHitPosition();
                    this.enemycamp.FireBeam(targetpos);

                    // 타워-캠프 하늘로 솟아오르는 형태를 보여주기 위함
                    var rot = Quaternion.LookRotation(proj.transform.position - targetpos);
                    // The rotation faces from the target toward the projectile's spawn point, the
                    // reverse of the direction to the target.
                    proj.ProjectileFacade.ModelTransform.localRotation = rot;
                }
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            // Clearing the target means the wait state picks its displayed main target from its
            // own search.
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
