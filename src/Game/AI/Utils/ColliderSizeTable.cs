/*
 * Caches collider radius per EntityType. The first entity looked up for a type supplies the value,
 * and later lookups for that type return it even if another instance's collider differs.
 */
using Assets.Game.Core;
using Assets.Game.Entities;

namespace Assets.Game.AI.Utils
{
    class ColliderSizeTable
    {
        public static ColliderSizeTable Instance = new ColliderSizeTable();

        readonly EntityDictionary<float> table = new EntityDictionary<float>();

        public float GetColliderRadius(Entity ent)
        {
            float value;
            if (table.TryGetValue(ent.EntityType, out value) == false)
            {
                value = ent.PhysicsComponent.ColliderRadius;
                table[ent.EntityType] = value;
            }

            return value;
        }
    }
}
