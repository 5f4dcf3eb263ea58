/*
 * Builds and narrows candidate lists of enemies. FindEnemies appends, without clearing, the other
 * team's troops and/or its main tower according to the category flags. Filter keeps, in order,
 * only the entries that pass an IEntityFilter and writes them back into the same list. FindClosest
 * returns the entry with the lowest relative distance. Callers supply their own reusable lists,
 * and filterCache is scratch shared by every Filter call on this instance.
 */
using UnityEngine;

using System.Collections.Generic;

using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Entities;

namespace Assets.Game.AI.Utils
{
    class TargetFinder
    {
        public List<Entity> filterCache = new List<Entity>(20);

        public void FindEnemies<T>(Actor owner, EntityCategory categories, ref List<T> founds) where T : Entity
        {
            Debug.Assert(owner != null);
            var world = owner.World;

            var otherTeam = owner.OtherTeam;

            // Each flag is tested separately. With both flags set, troops are added first and then
            // the tower.
            if ((categories & EntityCategory.Troop) == EntityCategory.Troop)
            {
                var troops = world.GetTroops(otherTeam);
                for (int i = 0; i < troops.Count; ++i)
                {
                    // The 'as T' cast yields null when the type does not match; such entries, and
                    // a missing tower, are skipped so the later filters never receive null.
                    var item = troops[i] as T;
                    if (item != null) founds.Add(item);
                }
            }

            if ((categories & EntityCategory.Tower) == EntityCategory.Tower)
            {
                // A team other than Alpha or Bravo adds no tower.
                if (otherTeam == Team.Alpha)
                {
                    var item = world.KnownCache.TowerMainAlpha as T;
                    if (item != null) founds.Add(item);
                }
                else if (otherTeam == Team.Bravo)
                {
                    var item = world.KnownCache.TowerMainBravo as T;
                    if (item != null) founds.Add(item);
                }
            }
        }

        public void Filter<T>(Actor owner, IEntityFilter filter, ref List<T> targets) where T : Entity
        {
            // Cleared on every call, so Filter on one TargetFinder must not run nested or
            // concurrently.
            filterCache.Clear();

            for (int i = 0; i < targets.Count; ++i)
            {
                var target = targets[i];
                if (filter.Filter(owner, target))
                {
                    filterCache.Add(target);
                }
            }

            targets.Clear();

            for (int i = 0; i < filterCache.Count; ++i)
            {
                // Every item came from the targets list, so the cast back to T succeeds.
                var item = filterCache[i] as T;
                targets.Add(item);
            }
        }

        public T FindClosest<T>(Actor owner, List<T> entities, IDistanceCalculator calc) where T : Entity
        {
            // Starting at MaxValue means an empty list returns null. The strict comparison keeps
            // the earliest entry when values tie.
            float worstDist = float.MaxValue;
            T closestEntity = null;

            // loop & predicate
            for (int i = 0; i < entities.Count; ++i)
            {
                T sample = entities[i];
                // Border-based relative values can be negative when entities overlap, which still
                // orders correctly against larger values.
                float relativeDist = calc.GetRelativeValue(owner, sample);

                if (relativeDist < worstDist)
                {
                    worstDist = relativeDist;
                    closestEntity = sample;
                }
            }

            return closestEntity;
        }
    }
}
