/*
 * Keeps a stock of pre-built actor GameObjects for one entity type, resolved from the DI container
 * under the type's name, and hands them out reset for a given level. Initialize fills the stock
 * all at once by draining the same coroutine that BeginInitialize runs one instance per frame.
 * Spawn grows the stock by one chunk when the pool is inflatable and otherwise returns null. It
 * then binds the entity to this pool, lets the subclass apply its data through ResetEntry and
 * calls OnSpawned. ReturnToPool reverses these steps and sets UniqueID back to -1, which the
 * assert in Spawn expects.
 */
using System.Collections;
using Assets.Game.Core;
using UnityEngine;
using Zenject;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Actor(Troop, Tower)들의 풀. 게임 시작하기 전에 미리 레퍼런스를 갖고 있다가 필요할 때 if active = false; 상태로 초기화 하여 내준다.
    /// </summary>
    internal abstract class AbstractActorPool : IEntityPool
    {
        protected readonly DiContainer container;
        /// <summary>
        /// Used both as the initial number of instances and as the growth step when an inflatable
        /// pool runs dry.
        /// </summary>
        private readonly int chunksize;
        protected readonly EntityType unittype;
        private readonly string identifier;
        private readonly EntityCategory category;
        private readonly QuaneRio.Pools.GameObjectPool pool;
        private readonly bool inflatable;

        protected abstract void ResetEntry(Actor actor, int lv);

        public AbstractActorPool(DiContainer container, EntityType unittype, int capacity,
            GameObject parent, bool inflatable)
        {
            this.container = container;
            this.chunksize = capacity;
            this.unittype = unittype;
            this.category = EntityCategoryTable.Get(unittype);
            // The type name serves as both the DI binding id and the name of the underlying pool.
            this.identifier = unittype.ToString();
            this.inflatable = inflatable;

            this.pool = new QuaneRio.Pools.GameObjectPool(identifier);
            if (parent != null)
            {
                // Only the pool's container object is reparented, so pooled instances end up under
                // the given parent.
                this.pool.Container.transform.parent = parent.transform;
            }
        }

        public AbstractActorPool Initialize()
        {
            AddObjectsIntoPool(chunksize);
            return this;
        }

        public IEnumerator BeginInitialize()
        {
            yield return BeginAddObjectsIntoPool(chunksize);
        }

        private IEnumerator BeginAddObjectsIntoPool(int count)
        {
            for (int i = 0; i < count; i++)
            {
                var ent = container.TryResolveId<Entity>(identifier);
                if (ent == null)
                {
                    Debug.Assert(false, "entity is not defined. add into installers : " + identifier);
                }

                var actor = ent as Actor;
                if (actor == null)
                {
                    Debug.Assert(false, "cannot cast to actor : {0}", identifier);
                }
                var obj = ent.gameObject;
                // New instances enter through the same ReturnToPool call that returned entities
                // use, so they start out inactive in the stock.
                this.pool.ReturnToPool(obj);

                // Yields once per instance, so a chunk of 10 is spread over 10 steps when run as a
                // coroutine.
                yield return null;
            }
        }

        private void AddObjectsIntoPool(int count)
        {
            // Draining the enumerator here ignores the per-instance yields, so the whole chunk is
            // created within this call.
            var e = BeginAddObjectsIntoPool(count);
            while (e.MoveNext())
            {
            }
        }

        public T Spawn<T>(EntityType type, int lv) where T : Entity
        {
            if (!pool.Available)
            {
                if (this.inflatable)
                {
                    // For example, with chunksize 10 an empty inflatable pool gains 10 more
                    // instances before the spawn continues.
                    AddObjectsIntoPool(this.chunksize);
                }
                else
                {
                    Debug.LogFormat("lack remain entity! size={0}: {1}, Increase Entity Pool size in gdrive", this.chunksize, identifier);
                    return null;
                }
            }

            GameObject instance = null;
            instance = pool.Spawn();

            Entity entity = instance.GetComponent<Entity>();
            Debug.Assert(entity.UniqueID == -1);
            entity.Pool = this;
            entity.CacheComponentReferences();

            var actor = entity as Actor;
            // The subclass data is applied before OnSpawned runs, so OnSpawned sees the stats for
            // this level.
            ResetEntry(actor, lv);
            entity.OnSpawned();

            return entity as T;
        }

        public void ReturnToPool(Entity ent)
        {
            ent.OnDespawned();
            ent.UniqueID = -1;
            ent.Pool = null;
            ent.Clear();
            this.pool.ReturnToPool(ent.gameObject);
        }

        /// <summary>
        /// The type is ignored because each pool holds a single entity type.
        /// </summary>
        public bool Available(EntityType type)
        {
            return this.pool.Available;
        }
    }
}
