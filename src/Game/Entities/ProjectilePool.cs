/*
 * Actor pool for one projectile type. It looks up the projectile's data entry once at construction
 * and applies that entry with the spawn level to each actor it hands out.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using UnityEngine;
using Zenject;

namespace Assets.Game.Entities
{
    internal class ProjectilePool : AbstractActorPool
    {
        private readonly ProjectileDataEntry entry;

        public ProjectilePool(DiContainer container, EntityType unittype, int capacity,
             GameObject parent, bool inflatable)
            : base(container, unittype, capacity, parent ,inflatable)
        {
            Debug.Assert(EntityTypeExtensions.ProjectileTypeSet.Contains(unittype));
            // The entry is fetched once, so table changes made later do not reach this pool.
            this.entry = EntityDataTable.Instance.GetProjectile(unittype);
        }

        protected override void ResetEntry(Actor actor, int lv)
        {
            actor.Reset(entry, lv);
        }
    }
}
