/*
 * Tower idle state that searches for enemy troops every tick. Valid enemy troops are narrowed to
 * those in detection range, which picks the main target the tower is given, and then to those in
 * attack range. The closest troop in attack range becomes the actor's target, and the state moves
 * to the next state. The three lists are cleared and reused on each tick rather than allocated
 * again.
 */
namespace Assets.Game.AI.Actors
{
    using Assets.Game.AI.Utils;
    using Assets.Game.Core;
    using Assets.Game.Entities;
    using Assets.Game.Towers;
    using System.Collections.Generic;
    using UnityEngine;

    class State_TowerWaitUntilFindTarget : IState<Actor>, ITowerWaitState
    {
        protected string nextStateName;

        private ITower tower;

        /// <summary>
        /// Holds all valid enemy troops for this tick. The two range lists are copied from it, so
        /// each filter works on its own list.
        /// </summary>
        private List<Actor> foundTroopsCache = new List<Actor>(20);
        private List<Actor> attackRangeFoundsCache = new List<Actor>(20);
        private List<Actor> detectRangeFoundsCache = new List<Actor>(20);

        private readonly TargetFinder finder = new TargetFinder();

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            if (this.tower == null)
            {
                this.tower = owner.GetComponent<ITower>();
            }
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            foundTroopsCache.Clear();
            finder.FindEnemies(owner, EntityCategory.Troop, ref foundTroopsCache);
            finder.Filter(owner, EntityFilterFactory.ValidEntity, ref foundTroopsCache);

            detectRangeFoundsCache.Clear();
            detectRangeFoundsCache.AddRange(foundTroopsCache);
            finder.Filter(owner, EntityFilterFactory.DetectRange, ref detectRangeFoundsCache);
            // Detection uses center-based distance, while the attack pick below uses border-based
            // distance.
            var closestTarget = finder.FindClosest(owner, detectRangeFoundsCache, DistanceCalculatorFactory.CenterBased);

            // An existing target takes priority. Otherwise the closest detected troop is used,
            // which may be null.
            Entity mainTarget = owner.targetEnt;
            if (mainTarget == null)
            {
                mainTarget = closestTarget;
            }

            this.tower.SetMainTarget(mainTarget);

            // The attack-range search runs only when something is in detection range.
            if (closestTarget != null)
            {
                attackRangeFoundsCache.Clear();
                attackRangeFoundsCache.AddRange(foundTroopsCache);
                finder.Filter(owner, EntityFilterFactory.AttackRange, ref attackRangeFoundsCache);

                var closestTarget_attack = finder.FindClosest(
                    owner,
                    attackRangeFoundsCache,
                    DistanceCalculatorFactory.BorderBased);

                if (closestTarget_attack != null)
                {
                    // Set before ChangeState so the next state already has its target on Enter.
                    owner.targetEnt = closestTarget_attack;
                    fsm.ChangeState(this.nextStateName);
                }
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
        }

        public void Initialize(string next)
        {
            this.nextStateName = next;
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
            var transform = owner.transform;

            // The attack-range circle is drawn only when the range is positive.
            float attack = owner.AttackRange;
            if (attack > 0)
            {
                DebugExtension.DrawCircle(
                    transform.position,
                    Color.yellow,
                    attack);
            }
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }
    }
}
