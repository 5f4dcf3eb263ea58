/*
 * Finds entities around a spell's target position with a splash finder and passes them to a damage
 * sender. Damage goes either to everything within one radius or only to those in the ring between
 * two radii. Lists and sets are allocated once and cleared on each call. The getters therefore
 * return shared objects that change on the next call.
 */
using System.Collections.Generic;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Spells
{
    internal class SpellDamageSender
    {
        /// <summary>
        	/// To prevent frequent memory allocation and deallocation (because we may called this class'
        	/// method per 1 frame), memory will allocate just one time, and will be cached.
        	/// </summary>
        private IList<Entity> innerSplashEntitiesCache = new List<Entity>(20);
        private IList<Entity> outerSplashEntitiesCache = new List<Entity>(20);
        private HashSet<Entity> innerSet = new HashSet<Entity>();
        private HashSet<Entity> outerSet = new HashSet<Entity>();

        private SplashDamageEntityFinder splashFinder =
            new SplashDamageEntityFinder();

        private DamageSender damageSender = new DamageSender();

        /// <summary>
        /// Clears the inner list and fills it with every entity the finder returns within radius of
        /// TargetPosition for the given team. Damage is then sent to all of them in one call.
        /// outerSet is left as it was, so GetLastInnerOuterEntities still returns the last ring.
        /// </summary>
        public void SendSplashDamageMessage(Spell spell,
                                            Team team,
                                            float radius,
                                            int forArea,
                                            int forTower)
        {
            innerSplashEntitiesCache.Clear();
            var target = spell.TargetPosition;

            splashFinder.Find(spell.World,
                              team,
                              target,
                              radius,
                              ref innerSplashEntitiesCache);

            damageSender.Spell(
                spell,
                innerSplashEntitiesCache,
                forArea,
                forTower,
                radius);
        }

        /// <summary>
        /// Damages only the ring: entities found within outerRadius but not within innerRadius.
        /// Example: inner finds {A, B} and outer finds {A, B, C}; after ExceptWith only C is
        /// damaged, using outerRadius. Entities inside innerRadius get nothing from this call.
        /// </summary>
        public void SendSplashDamageMessage(Spell spell,
                                            Team team,
                                            float innerRadius,
                                            float outerRadius,
                                            int forArea,
                                            int forTower)
        {
            innerSplashEntitiesCache.Clear();
            outerSplashEntitiesCache.Clear();

            innerSet.Clear();
            outerSet.Clear();

            var target = spell.TargetPosition;

            splashFinder.Find(
                spell.World,
                team,
                target,
                innerRadius,
                ref innerSplashEntitiesCache);

            splashFinder.Find(
                spell.World,
                team,
                target,
                outerRadius,
                ref outerSplashEntitiesCache);

            // Copying into sets drops duplicates and turns the subtraction into a set difference.
            for (var i = 0; i < innerSplashEntitiesCache.Count; i++)
            {
                innerSet.Add(innerSplashEntitiesCache[i]);
            }

            for (var i = 0; i < outerSplashEntitiesCache.Count; i++)
            {
                outerSet.Add(outerSplashEntitiesCache[i]);
            }

            outerSet.ExceptWith(innerSet);

            foreach (var o in outerSet)
            {
                damageSender.Spell(spell, o, forArea, forTower, outerRadius);
            }
        }

        /// <summary>
        /// Returns the live cached list, not a copy, and the next call clears and refills it.
        /// </summary>
        public IList<Entity> GetLastEntitiesCache()
        {
            return innerSplashEntitiesCache;
        }

        public HashSet<Entity> GetLastInnerOuterEntities()
        {
            return outerSet;
        }
    }
}
