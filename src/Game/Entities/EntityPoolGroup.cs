/*
 * Routes spawn, return and availability calls to one pool per entity type, building the pools
 * either in a batched coroutine or on first request. BeginInitialize walks the tower, troop,
 * projectile and spell types in that order and keeps only those in the constructor's list. It
 * skips non-tower types that have no table data and creates each pool through BeginCreatePool,
 * whose result comes back through a holder object because a coroutine cannot return a value.
 * GetPool returns a registered pool or builds a zero-size one synchronously for a type not
 * generated yet. None gets the null pool.
 */
using ObralinUtils;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System.Collections;
using Assets.Game.Core;

namespace Assets.Game.Entities
{
    public class EntityPoolGroup : IEntityPool
    {
        private readonly EntityDictionary<IEntityPool> pools;
        /// <summary>
        /// Records each type that has gone through RegisterPool. GetPool builds a pool on demand
        /// only for types missing from this set.
        /// </summary>
        private readonly HashSet<EntityType> generatedHistory;
        private readonly GameObject group;
        private readonly DiContainer container;
        private readonly EntityType[] entTypeList; // 미리 풀링을 시킬때 리스트.

        public EntityPoolGroup(DiContainer container, GameObject group, List<EntityType> entTypeList)
            : this(container, group, entTypeList.ToArray())
        {
        }

        public EntityPoolGroup(DiContainer container, GameObject group, EntityType[] entTypeList)
        {
            this.container = container;
            this.group = group;
            this.entTypeList = entTypeList;
            pools = new EntityDictionary<IEntityPool>();
            generatedHistory = new HashSet<EntityType>(EnumComparer<EntityType>.Instance);
        }

        public IEnumerator BeginInitialize()
        {
            // The first step yields before any pool is created.
            yield return null;

            HashSet<EntityType> allowedSet = new HashSet<EntityType>(this.entTypeList, EnumComparer<EntityType>.Instance);

            // One holder is reused across the loops. Each BeginCreatePool sets holder.pool before
            // the following RegisterPool reads it.
            var holder = new EntityPoolHolder();
            foreach (EntityType type in EntityTypeExtensions.TowerUnitTypes)
            {
                if (!allowedSet.Contains(type))
                {
                    continue;
                }
                // Towers always get one instance and are not checked against the data table.
                yield return BeginCreatePool(container, type, 1, group, holder);
                RegisterPool(holder.pool, type);
            }

            foreach (EntityType type in EntityTypeExtensions.TroopUnitTypes)
            {
                if (!allowedSet.Contains(type))
                {
                    continue;
                }
                // Types without table data are skipped here, so a later GetPool for one of them
                // would build a zero-size pool on demand.
                if (!EntityDataTable.Instance.Exists(type))
                {
                    continue;
                }
                TroopDataEntry entry = EntityDataTable.Instance.GetTroop(type);
                // Only the troop and projectile sizes are asserted. Spell pools take nPoolSize as
                // it is.
                Debug.Assert(entry.nPoolSize > 0, "pool size=0, type={0}", type);
                yield return BeginCreatePool(container, type, entry.nPoolSize, group, holder);
                RegisterPool(holder.pool, type);
            }

            foreach (EntityType type in EntityTypeExtensions.ProjectileTypes)
            {
                if (!allowedSet.Contains(type))
                {
                    continue;
                }
                if (!EntityDataTable.Instance.Exists(type))
                {
                    continue;
                }
                ProjectileDataEntry entry = EntityDataTable.Instance.GetProjectile(type);
                Debug.Assert(entry.nPoolSize > 0, "pool size=0, type={0}", type);
                yield return BeginCreatePool(container, type, entry.nPoolSize, group, holder);
                RegisterPool(holder.pool, type);
            }

            foreach (EntityType type in EntityTypeExtensions.SpellUnitTypes)
            {
                if (!allowedSet.Contains(type))
                {
                    continue;
                }
                if (!EntityDataTable.Instance.Exists(type))
                {
                    continue;
                }
                SpellDataEntry entry = EntityDataTable.Instance.GetSpell(type);
                yield return BeginCreatePool(container, type, entry.nPoolSize, group, holder);
                RegisterPool(holder.pool, type);
            }
        }

        public T Spawn<T>(EntityType type, int lv) where T : Entity
        {
            // Goes through GetPool, so the first spawn of an unpooled type builds its pool
            // synchronously.
            IEntityPool pool = GetPool(type);
            return pool.Spawn<T>(type, lv);
        }

        public void ReturnToPool(Entity ent)
        {
            // The pool is chosen by the entity's own type, not by the pool it came from.
            IEntityPool pool = GetPool(ent.EntityType);
            pool.ReturnToPool(ent);
        }

        public bool Available(EntityType type)
        {
            return GetPool(type).Available(type);
        }

        public IEntityPool GetPool(EntityType type)
        {
            if (type == EntityType.None)
            {
                return nullEntityPool;
            }
            IEntityPool pool;
            if (pools.TryGetValue(type, out pool))
            {
                return pool;
            }
            if (!generatedHistory.Contains(type))
            {
                // Size 0 means the initial fill adds nothing. Only inflatable pools (player troops
                // and projectiles) then grow on Spawn. Tower and opponent troop pools of size 0
                // return null from Spawn.
                IEntityPool pool2 = CreatePool(container, type, 0, group);
                RegisterPool(pool2, type);
                return pool2;
            }
            // 혹시 등록되지 않은 타입은 nullEntityPool을 반환함.
            return nullEntityPool;
        }

        private void RegisterPool(IEntityPool pool, EntityType type)
        {
            // The indexer overwrites any pool already stored for the type.
            pools[type] = pool;
            generatedHistory.Add(type);
        }

        private IEntityPool CreatePool(DiContainer container, EntityType type, int poolSize, GameObject group)
        {
            EntityPoolHolder holder = new EntityPoolHolder();
            // Drains the coroutine in one call, so all instances and the pool exist on return.
            var e = BeginCreatePool(container, type, poolSize, group, holder);
            while (e.MoveNext())
            {
            }

            return holder.pool;
        }


        private readonly IEntityPool nullEntityPool = new NullEntityPool();
        private IEnumerator BeginCreatePool(DiContainer container, EntityType type, int poolSize,
            GameObject group, EntityPoolHolder holder)
        {
            // The first matching set decides the pool kind, checked as tower, player troop,
            // opponent troop, projectile, spell. Player troop and projectile pools are inflatable,
            // and tower and opponent troop pools are not.
            if (EntityTypeExtensions.TowerUnitTypeSet.Contains(type))
            {
                var pool = new TowerPool(container, type, poolSize, group, false);
                yield return pool.BeginInitialize();
                holder.pool = pool;
                yield break;
            }
            if (EntityTypeExtensions.PlayerTroopUnitTypeSet.Contains(type))
            {
                var pool = new TroopPool(container, type, poolSize, group, true);
                yield return pool.BeginInitialize();
                holder.pool = pool;
                yield break;
            }

            if (EntityTypeExtensions.OpponentTroopUnitTypeSet.Contains(type))
            {
                var pool = new TroopPool(container, type, poolSize, group, false);
                yield return pool.BeginInitialize();
                holder.pool = pool;
                yield break;
            }

            if (EntityTypeExtensions.ProjectileTypeSet.Contains(type))
            {
                var pool = new ProjectilePool(container, type, poolSize, group, true);
                yield return pool.BeginInitialize();
                holder.pool = pool;
                yield break;
            }

            if (EntityTypeExtensions.SpellUnitTypeSet.Contains(type))
            {
                var pool = new SpellPool(container, type, poolSize, group);
                yield return pool.BeginInitialize();
                holder.pool = pool;
                yield break;
            }

            Debug.Assert(false, "do not reach");
            holder.pool = null;
        }
    }
}
