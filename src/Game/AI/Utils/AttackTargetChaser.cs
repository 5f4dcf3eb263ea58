/*
 * Chooses an attack target for an actor. The current owner.targetEnt is kept while it is still
 * valid and within attack range. Otherwise the nearest valid enemy troop or tower within attack
 * range, measured by border distance, is chosen. The result is stored in owner.targetEnt and
 * returned, and is null when no candidate is in range. The cache lists are reused across calls and
 * cleared at the start of each call.
 */
using UnityEngine;
using Vexe.Runtime.Extensions;

using System.Collections.Generic;

using Assets.Game.Core;
using Assets.Game.Entities;

namespace Assets.Game.AI.Utils
{
    class AttackTargetChaser
    {
        List<Entity> foundsCache = new List<Entity>(20);
        List<Entity> detectRangeCache = new List<Entity>(20);
        List<Entity> attackRangeCahce = new List<Entity>(20);

        TargetFinder finder = new TargetFinder();

        public Entity UpdateTarget(Actor owner)
        {
            foundsCache.Clear();
            detectRangeCache.Clear();
            attackRangeCahce.Clear();

            if (owner.targetEnt != null)
            {
                bool isValid = EntityFilterFactory.ValidEntity.Filter(owner, owner.targetEnt);
                bool isAttackable = EntityFilterFactory.AttackRange.Filter(owner, owner.targetEnt);
                if (isValid && isAttackable)
                {
                    return owner.targetEnt;
                }
                else
                {
                    // Cleared before searching, so that when no candidate qualifies the actor ends
                    // with no target rather than a stale one.
                    owner.targetEnt = null;
                }
            }

            finder.FindEnemies(owner, EntityCategory.Troop | EntityCategory.Tower, ref foundsCache);
            finder.Filter(owner, EntityFilterFactory.ValidEntity, ref foundsCache);

            // Copies the valid enemies so that the attack-range filter narrows only this list.
            attackRangeCahce.AddRange(foundsCache);
            finder.Filter(owner, EntityFilterFactory.AttackRange, ref attackRangeCahce);

            // FindClosest returns null for an empty list, so an empty attack range clears the
            // target.
            var closestEntityInAttackRange = finder.FindClosest(owner, attackRangeCahce, DistanceCalculatorFactory.BorderBased);
            owner.targetEnt = closestEntityInAttackRange;

            return owner.targetEnt;
        }
    }
}
