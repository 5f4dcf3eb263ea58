/*
 * Builds an EntityEntryAccessor for an entity type by taking its category and wrapping the
 * matching spell, troop or projectile entry from the table. Instance stays null until Initialize
 * has been called.
 */
using Assets.Game.AI.Actors;
using Assets.Game.Core;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.Entities
{
    class EntityEntryAccessorFactory
    {
        public static EntityEntryAccessorFactory Instance { get; private set; }

        public static void Initialize(EntityDataTable table)
        {
            Instance = new EntityEntryAccessorFactory(table);
        }

        EntityDataTable table;

        public EntityEntryAccessorFactory(EntityDataTable table)
        {
            this.table = table;
        }

        public EntityEntryAccessor Get(EntityType type)
        {
            IEntityEntryAccessor accessor = null;
            switch (EntityCategoryTable.Get(type))
            {
                case EntityCategory.Spell:
                    accessor = new SpellEntryAccessor(table.GetSpell(type));
                    break;
                case EntityCategory.Troop:
                    accessor = new TroopEntryAccessor(table.GetTroop(type));
                    break;
                case EntityCategory.Projectile:
                    accessor = new ProjectileEntryAccessor(table.GetProjectile(type));
                    break;
                case EntityCategory.None:
                case EntityCategory.Tower:
                // Towers, None and any other category only assert, so the accessor passed on below
                // stays null.
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }

            return new EntityEntryAccessor(accessor);
        }
    }
}
