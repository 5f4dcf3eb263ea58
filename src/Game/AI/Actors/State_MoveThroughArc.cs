/*
 * Moves a troop along an arc path while scanning for enemies every frame. Execute gathers valid
 * enemy troops and towers, then filters one copy to the detect range and another to the attack
 * range. An enemy in attack range becomes the target and leads to the attack state; one only in
 * detect range leads to the enemy-near state; with none the actor keeps following the arc with
 * obstacle avoidance. Enter and Exit start and stop rotation and the move effect, and the lists
 * are reused each frame.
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
    public class State_MoveThroughArc : AbstractTroopState, IState<Actor>
    {
        /// <summary>
        /// foundCache holds every valid enemy; the other two are filtered copies of it, so each
        /// range filter starts from the same set.
        /// </summary>
        private List<Entity> foundCache = new List<Entity>(20);
        private List<Entity> attackRangeCache = new List<Entity>(20);
        private List<Entity> detectRangeCache = new List<Entity>(20);
       
        private TargetFinder finder = new TargetFinder();

        [SerializeField]
        private string enemyNearState = String.Empty;
        [SerializeField]
        private string attackState = String.Empty;

        [SerializeField]
        private float turnSpeed = 10.0F;
        
        /// <summary>
        /// enemyNear and attack are state names passed to ChangeState; turnSpeed replaces the
        /// default of 10.
        /// </summary>
        public State_MoveThroughArc(string enemyNear, string attack, float turnSpeed)
        {
            enemyNearState = enemyNear;
            attackState = attack;
            this.turnSpeed = turnSpeed;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            // Any old target is dropped so the first scan in Execute decides the target afresh.
            owner.targetEnt = null;
            owner.Steering.Clear();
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

            // Can discover enemy?
            if (closestFromDetectRange != null)
            {
                // Is there in member of the attack range closest to myself?
                attackRangeCache.Clear();
                // The closest enemy in attack range is chosen with the border-based calculator,
                // while detection used the centre-based one.
                attackRangeCache.AddRange(foundCache);
                finder.Filter(owner, EntityFilterFactory.AttackRange, ref attackRangeCache);
                var closestFromAttcakRange 
                    = (Entity)finder.FindClosest(owner, attackRangeCache, DistanceCalculatorFactory.BorderBased);

                if (closestFromAttcakRange != null) {
                    owner.targetEnt = closestFromAttcakRange;
                    fsm.ChangeState(attackState);
                    return;
                } else {
                    // No enemy in attack range: the closest detected one becomes the target before
                    // the change to the enemy-near state.
                    owner.targetEnt = closestFromDetectRange;
                }
                fsm.ChangeState(enemyNearState);
            }
            else {
                var steering = owner.Steering;
                // The arc flag is true only for Team.Bravo; both distances scale with
                // SceneScale.WorldScale, e.g. scale 2 gives 6 for the arc chase and 2 for obstacle
                // avoidance.
                bool troopteam = (owner.Team == Team.Bravo);
                float worldScale = SceneScale.WorldScale;
                steering.ChaseArcOn(troopteam, 3.0F * worldScale);
                steering.ObstacleAvoidanceOn(1.0F * worldScale);
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            owner.Steering.Clear();
            StopRotation(fsm);
            owner.TroopFacade.SetEnable_MoveEffect(false);
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
            var owTransform = owner.Transform;
            var pos = owTransform.position;
            EntityDebugDraw.DrawDetectRange(pos, owner.DetectRange);
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }
    }
}
