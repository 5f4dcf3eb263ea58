/*
 * Gives a radius per entity type, taken from the collider of the first entity of that type passed
 * in. The value is cached in the shared Instance, so every later entity of that type gets the same
 * value, whatever its own collider.
 */
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Entities
{
    class EntitySizeTable
    {
        public static readonly EntitySizeTable Instance = new EntitySizeTable();

        private EntityDictionary<float> table = new EntityDictionary<float>();

        public float Get(Entity ent)
        {
            EntityType type = ent.EntityType;
            float val;
            if (table.TryGetValue(type, out val))
            {
                return val;
            }

            var collider = ent.GetComponent<Collider>();
            var r = GetRadiusFromCollider(collider);
            // Fallback values of 0.5 are cached as well, so a type whose first collider was
            // missing keeps 0.5.
            table[type] = r;
            return r;
        }

        public static float GetRadiusFromCollider(Collider collider)
        {
            // A missing collider or an unsupported collider type asserts and falls back to 0.5.
            if (collider == null)
            {
                Debug.Assert(false, "collider is null");
                return 0.5f;
            }
            var sp = collider as SphereCollider;
            if (sp != null)
            {
                return sp.radius;
            }
            var box = collider as BoxCollider;
            if (box != null)
            {
                // A box gives half of its x-y diagonal: size 3 by 4 returns 2.5.
                var dist2 = box.size.x * box.size.x + box.size.y * box.size.y;
                var dist = Mathf.Sqrt(dist2);
                return dist * 0.5f;
            }
            var cap = collider as CapsuleCollider;
            if (cap != null)
            {
                // The capsule's height is ignored, and only its radius counts.
                return cap.radius;
            }
            Debug.Assert(false, "Unknown collider type '{0}'", collider.GetType());
            return 0.5f;
        }
    }
}
