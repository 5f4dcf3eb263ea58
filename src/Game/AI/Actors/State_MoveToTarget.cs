/*
 * Moves a troop toward the nearest detected enemy and hands over to attack once one is in reach.
 * Each Execute rebuilds the valid enemy troop and tower list and changes to the enemy-far state
 * when none is within detect range. Otherwise it sets the closest detected enemy as target and
 * changes to the attack state if any enemy is in attack range. Only when neither change happens
 * does it steer toward the target with seek, move-target and obstacle avoidance. Enter and Exit
 * start and stop rotation and the move effect, and the gizmos show the target line and both
 * ranges.
 */
using System;
using System.Collections.Generic;
using Assets.QuaneRio.Utils;
using Assets.Game.AI.Steering;
using Assets.Game.AI.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    [Serializable]
    public class State_MoveToTarget : AbstractTroopState, IState<Actor>
    {
        private List<Entity> foundCache = new List<Entity>(20);
        private List<Entity> attackRangeCache = new List<Entity>(20);
        private List<Entity> detectRangeCache = new List<Entity>(20);

        private TargetFinder finder = new TargetFinder();

        [SerializeField]
        private string attackName = String.Empty;
        [SerializeField]
        private string enemyFarName = String.Empty;
        [SerializeField]
        private float turnSpeed = 100.0F;

        /// <summary>
        /// Argument order is attack then enemyFar, the reverse of the arc state's constructor;
        /// turnSpeed replaces the default of 100.
        /// </summary>
        public State_MoveToTarget(string attack, string enemyFar, float turnSpeed)
        {
            attackName = attack;
            enemyFarName = enemyFar;
            this.turnSpeed = turnSpeed;
        }

        /// <summary>
        /// Unlike the arc state, Enter keeps targetEnt and steering as they were, so a target set
        /// by the previous state stays until the first Execute.
        /// </summary>
        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            StartRotation(fsm, owner, turnSpeed);
            AnimController.Initialize(owner);
            AnimController.SetRun(false);
            owner.TroopFacade.SetEnable_MoveEffect(true);
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            foundCache.Clear();
            var mark = (EntityCategory.Troop | EntityCategory.Tower);
            finder.FindEnemies(owner, mark, ref foundCache);
            finder.Filter(owner, EntityFilterFactory.ValidEntity, ref foundCache);
            detectRangeCache.Clear();
            detectRangeCache.AddRange(foundCache);
            finder.Filter(owner, EntityFilterFactory.DetectRange, ref detectRangeCache);
            var closestFromDetectRange
                = (Entity)finder.FindClosest(owner, detectRangeCache, DistanceCalculatorFactory.CenterBased);

            // 적을 발견할 수 있나?
            if (closestFromDetectRange == null)
            {
                // No enemy within detect range: hand over to the far-enemy state and skip all
                // movement this frame.
                fsm.ChangeState(enemyFarName);
                return;
            }
            else if (closestFromDetectRange != null)
            {
                // The detected enemy is set first so that, when nobody is in attack range, the
                // steering below seeks it.
                owner.targetEnt = closestFromDetectRange;

                // 공격 범위의 멤버 중에 자신에게 가장 가까운 곳이 있나?
                attackRangeCache.Clear();
                attackRangeCache.AddRange(foundCache);
                finder.Filter(owner, EntityFilterFactory.AttackRange, ref attackRangeCache);
                var closestFromAttcakRange 
                    = (Entity)finder.FindClosest(owner, attackRangeCache, DistanceCalculatorFactory.BorderBased);
                
                if (closestFromAttcakRange != null) {
                    // The attack-range pick is measured border-based, so it can differ from the
                    // closest detected enemy and replaces it as target.
                    owner.targetEnt = closestFromAttcakRange;
                    fsm.ChangeState(attackName);
                    return;
                }
            }
            
            // Do move logic.
            if (owner.Steering != null) {
                var steering = owner.Steering;

                if (owner.targetEnt != null) {
                    // The target position is refreshed every frame so seeking follows a moving
                    // target; distances scale with WorldScale, e.g. scale 1.5 gives 4.5 and 1.5.
                    steering.TargetPosition = owner.targetEnt.transform.position;
                    steering.SeekOn();
                    float worldScale = SceneScale.WorldScale;
                    steering.MoveTargetOn(3.0F * worldScale);
                    steering.ObstacleAvoidanceOn(1.0F * worldScale);
                } else {
                    steering.Clear();
                }
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            StopRotation(fsm);
            owner.TroopFacade.SetEnable_MoveEffect(false);
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
            var owTransform = owner.Transform;
            var tmTeam = owner.Team;
            var lineColor = EntityDebugDraw.GetTeamColor(tmTeam);

            // The attack line is drawn only while there is a target, in the owner's team colour.
            if (owner.targetEnt != null) {
                var tgTransform = owner.targetEnt.transform;
                EntityDebugDraw.DrawAttackLine(owTransform, tgTransform, lineColor);
            }

            var pos = owTransform.position;
            EntityDebugDraw.DrawDetectRange(pos, owner.DetectRange);
            EntityDebugDraw.DrawAttackRange(pos, owner.AttackRange);
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }
    }
}
