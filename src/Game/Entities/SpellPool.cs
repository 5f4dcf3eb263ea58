/*
 * Pool of prebuilt spell entities for one EntityType, created by resolving the type's name as an
 * id in the Zenject container. Initialize fills the pool in one call, while BeginInitialize fills
 * it across frames, yielding after each entity. Spawn takes an object, attaches this pool, resets
 * the spell from the data table at the given level and calls OnSpawned. ReturnToPool reverses this
 * and sets the unique id back to -1.
 */
using Pool = Assets.QuaneRio.Pools.GameObjectPool;

using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Zenject;
using Assets.Game.Core;

namespace Assets.Game.Entities
{
    class SpellPool : IEntityPool
    {
        protected readonly DiContainer container;

        /// <summary>
        /// Number of entities created by either initialization path, taken from the capacity
        /// argument.
        /// </summary>
        readonly int chunksize;

        readonly EntityType unittype;
        readonly EntityCategory category;
        readonly Pool pool;

        public SpellPool(DiContainer container, EntityType unittype, int capacity, GameObject parent)
        {
            this.container = container;
            this.chunksize = capacity;
            this.unittype = unittype;

            this.category = EntityCategoryTable.Get(unittype);

            var name = unittype.ToString();

            pool = new Pool(name);
            if(parent != null)
            {
                pool.Container.transform.parent = parent.transform;
            }
        }

        public SpellPool Initialize()
        {
            AddObjectsIntoPool(chunksize);

            return this;
        }
        public IEnumerator BeginInitialize()
        {
            yield return BeginAddObjectsIntoPool(chunksize);
        }
        IEnumerator BeginAddObjectsIntoPool(int count)
        {
            var identifier = unittype.ToString();
            for (int i = 0; i < count; ++i)
            {
                // Every entity is resolved under the type name as its id; an unregistered id fails
                // the assertion.
                var ent = container.TryResolveId<Entity>(identifier);
                Debug.Assert(ent != null, "entity is not defined. add into installers : " + identifier);
                ent.CacheComponentReferences();

                var obj = ent.gameObject;
                pool.ReturnToPool(obj);

                // NOTE: 시간이 너무 오래 걸려서 끊고 갔다 옴.
                yield return null;
            }
        }
        /// <summary>
        /// Runs the coroutine to its end in one call by stepping MoveNext until it finishes, so its
        /// yields do not spread the work over frames here.
        /// </summary>
        void AddObjectsIntoPool(int count)
        {
            var routine = BeginAddObjectsIntoPool(count);
            while(routine.MoveNext())
            {
            }
        }
        /// <summary>
        /// The type argument is ignored; this pool always spawns its own unittype. An empty pool
        /// fails an assertion and returns null.
        /// </summary>
        public T Spawn<T>(EntityType type, int lv) where T : Entity
        {
            if(!pool.Available)
            {
                Debug.Assert(false, "lack remain entity! : " + unittype.ToString());
                return null;
            }
            var go = pool.Spawn();

            var ent = go.GetComponent<Entity>();

            Debug.Assert(ent.UniqueID == -1);
            ent.Pool = this;

            // The cast assumes every pooled entity is a Spells.Spell.
            var spell = ent as Spells.Spell;
            var dataEntry = EntityDataTable.Instance.GetSpell(unittype);
            spell.Reset(dataEntry, lv);
            
            ent.OnSpawned();

            return ent as T;
        }
        public void ReturnToPool(Entity ent)
        {
            ent.OnDespawned();
            // -1 marks the entity as free; Spawn asserts this value on the next use.
            ent.UniqueID = -1;
            ent.Clear();

            pool.ReturnToPool(ent.gameObject);
        }
        public bool Available(EntityType type)
        {
            return pool.Available;
        }
    }
}
