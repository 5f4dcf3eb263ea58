/*
 * Acts as a pass-through decision state: on Enter it gathers valid enemy troops and towers and
 * immediately switches to one of three configured states. It picks the attack state if any enemy
 * is in attack range, otherwise the near state if any is in detect range, otherwise the far state.
 * The three target lists are reused fields, so each decision clears them before filling them
 * again.
 */
using Assets.Game.AI.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// The three state names are given through the constructor and are also serialized fields.
    /// </summary>
    internal class State_TroopIdle : AbstractTroopState, IState<Actor>
    {
        [SerializeField]
        private string enemyNearStateName = string.Empty;
        [SerializeField]
        private string enemyFarStateName = string.Empty;
        [SerializeField]
        private string attackStateName = string.Empty;

        /// <summary>
        /// Holds all valid enemies; the two range lists start as copies of it, so filtering one
        /// range does not shrink the other.
        /// </summary>
        private List<Entity> foundCache = new List<Entity>(20);
        private List<Entity> attackRangeCache = new List<Entity>(20);
        private List<Entity> detectRangeCache = new List<Entity>(20);

        private TargetFinder finder = new TargetFinder();

        //================

        public State_TroopIdle(
            string enemyNear,
            string enemyFar,
            string attack)
        {
            this.enemyNearStateName = enemyNear;
            this.enemyFarStateName = enemyFar;
            this.attackStateName = attack;
        }

        //================
        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            // The state change happens during Enter, so Execute has nothing to do for this state.
            string next = SelectNextState(owner);
            fsm.ChangeState(next);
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

        //====================

        private string SelectNextState(Actor owner)
        {
            foundCache.Clear();
            // Both troops and towers count as enemies when choosing the next state.
            var category = EntityCategory.Troop | EntityCategory.Tower;
            finder.FindEnemies(owner, category, ref foundCache);
            finder.Filter(owner, EntityFilterFactory.ValidEntity, ref foundCache);

            //================================

            detectRangeCache.Clear();
            detectRangeCache.AddRange(foundCache);
            finder.Filter(owner, EntityFilterFactory.DetectRange, ref detectRangeCache);
            // Detect range is measured with center-based distance.
            Entity nearTarget = finder.FindClosest(owner, detectRangeCache,
                DistanceCalculatorFactory.CenterBased);

            //======================

            attackRangeCache.Clear();
            attackRangeCache.AddRange(foundCache);
            finder.Filter(owner, EntityFilterFactory.AttackRange, ref attackRangeCache);
            // Attack range is measured with border-based distance, so a large target whose edge is
            // in reach counts even when its center is farther away.
            Entity inAttackRangeTarget = finder.FindClosest(owner, attackRangeCache,
                DistanceCalculatorFactory.BorderBased);

            //============================

            // border based distance로 target을 찾았다. 공격범위 안에 있는가
            if (inAttackRangeTarget != null)
            {
                // 공격 범위 안에 있다. 즉시 전투로 진입한다.
                return attackStateName;
            }

            // 적이 감지 범위에 있나
            if (nearTarget != null)
            {
                // Reached only when nothing is in attack range, so attack always takes priority
                // over detect.
                return enemyNearStateName;
            }

            // Also the result when no valid enemy exists at all, since both lists are then empty.
            return enemyFarStateName;
        }
    }
}
