using Assets.Game.AI.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// Troop idle state. It switches to attack on the closest valid enemy troop or tower within
    /// attack range.
    /// </summary>
    [System.Serializable]
    class State_TroopAttackIdle : AbstractTroopState, IState<Actor>
    {
        [SerializeField]
        private string attackState;
        private List<Entity> foundCache = new List<Entity>(20);
        private List<Entity> attackRangeCache = new List<Entity>(20);
        private TargetFinder finder = new TargetFinder();

        public State_TroopAttackIdle(string attack)
        {
            this.attackState = attack;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            // 다른 상태에서 이동 중이었으면 정지한다
            if (owner.Steering != null)
            {
                owner.Steering.Clear();
            }

            AnimController.Initialize(owner);
            AnimController.SetStop();
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            // 로직 파악 - 타겟으로 삼을 대상을 순차적 제약조건으로 걸러나가며 추려낸다
            /* 좌표에서 찾기 >
                적인가 >
                현재 공격가능한 상태인가(갇힘상태 아님, 무적상태 아님..) > 
            사거리 내인가? */

            foundCache.Clear();
            // Bit flags, so both troops and towers are searched in one pass.
            const EntityCategory categoty = EntityCategory.Troop | EntityCategory.Tower;
            finder.FindEnemies(owner, categoty, ref foundCache);
            finder.Filter(owner, EntityFilterFactory.ValidEntity, ref foundCache);

            attackRangeCache.Clear();
            attackRangeCache.AddRange(foundCache);
            finder.Filter(owner, EntityFilterFactory.AttackRange, ref attackRangeCache);

            // NOTE : 추려냈다면, 공격 사거리 안에 들어온 개체 중 가장 가까운 것을 타겟
            var target = finder.FindClosest(
                owner, attackRangeCache, DistanceCalculatorFactory.BorderBased);

            // NOTE : 어떤 타겟이라도 공격하기로 마음먹으면 공격 상태로 전이
            if (target != null)
            {
                owner.targetEnt = target;
                fsm.ChangeState(this.attackState);
                return;
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            // Unlike Enter, this does not check Steering for null.
            owner.Steering.Clear();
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
