/*
 * Three shared predicates that decide whether an actor may consider a target. The first checks
 * detect range by center distance. The second checks attack range by edge distance. The third
 * checks validity: not the owner itself, not a projectile, alive, UniqueID not -1, hittable and
 * not invincible. TargetFinder.Filter and AttackTargetChaser apply them.
 */
using Assets.Game.Core;
using Assets.Game.Arena;
using Assets.Game.Entities;
using Assets.Game.UI.Combat.Pieces;

using UnityEngine;

namespace Assets.Game.AI.Utils
{
    /// <summary>
    /// Filter that entities can attack or not 
    /// </summary>
    public class EntityFilterFactory
    {
        public static readonly IEntityFilter DetectRange = new DetectRangeBasedFilter();
        public static readonly IEntityFilter AttackRange = new AttackRangeBasedFilter();

        public static readonly IEntityFilter ValidEntity = new ValidEntityFilter();
    }

    class DetectRangeBasedFilter : IEntityFilter
    {
        private static readonly CenterBasedDistanceCalculator CenterBased = new CenterBasedDistanceCalculator();

        public bool Filter<T>(Actor owner, T target) where T : Entity
        {
            // Compares squared center distance against the squared detect range, inclusively, and
            // ignores collider sizes. For example, a range of 4 accepts a squared distance of up
            // to 16.
            float dist2 = CenterBased.GetSqrDistance(owner, target);
            float range = owner.DetectRange;
            float range2 = range * range;

            if (dist2 <= range2)
            {
                return true;
            }

            return false;
        }
    }

    class AttackRangeBasedFilter : IEntityFilter
    {
        private static readonly BorderBasedDistanceCalculcator BorderBased = new BorderBasedDistanceCalculcator();

        public bool Filter<T>(Actor owner, T target) where T : Entity
        {
            float range = owner.AttackRange;
            // Border-based, so a large target such as a tower counts as in range once its collider
            // edge is within AttackRange.
            bool res = BorderBased.InRange(owner, target, range);
            return res;
        }
    }

    class ValidEntityFilter : IEntityFilter
    {
        public bool Filter<T>(Actor owner, T target) where T : Entity
        {
            var targetActor = target as Actor;
            // The target is expected to be an Actor, because the hittable and invincible checks
            // below read Actor members.
            Debug.Assert(targetActor != null);

            // Checks return false at the first failure, so the target's Health is read only after
            // all earlier checks pass.
            if (target == owner)
                return false;

            if (target.Category == EntityCategory.Projectile)
            {
                return false;
            }

            if (target.Alive == false)
            {
                return false;
            }

            if (target.UniqueID == -1)
            {
                return false;
            }

            if (targetActor.IsHittable == false)
            {
                return false;
            }

            if (targetActor.Health.Invincible)
            {
                return false;
            }

            return true;
        }
    }
}
