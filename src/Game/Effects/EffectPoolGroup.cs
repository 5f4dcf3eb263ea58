/*
 * Builds a table from identifier to EffectPool: it instantiates each predefined pool prefab under
 * itself, then registers every EffectPool among its children, inactive ones included. Initialize
 * does its work once, whether it is first reached through injection, Awake or IInitializable.
 * EffectPoolGroup adds a single static Instance and a helper that spawns from the pool named after
 * a prefab, or instantiates the prefab directly when no group exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Effects
{
    public class BaseEffectPoolGroup : BaseBehaviour, IInitializable
    {
        public GameObject[] predefinedPoolPrefabs;

        /// <summary>
        /// Keys are pool identifiers; callers look pools up by prefab name, so a pool's identifier
        /// has to match the name of the prefab it serves.
        /// </summary>
        Dictionary<string, EffectPool> table = new Dictionary<string, EffectPool>();

        bool initialized;

        public EffectPool GetPool(string identifier)
        {
            EffectPool pool;
            // An unknown identifier fails the assertion and returns null; Debug.Assert does not
            // throw.
            if(table.TryGetValue(identifier, out pool))
            {
                return pool;
            }

            Debug.Assert(false, "unknown identifier : {0}", identifier);
            return null;
        }

        [Inject]
        public void Construct()
        {
            Initialize();
        }

        public void Initialize()
        {
            if(initialized)
            {
                return;
            }
            initialized = true;

            foreach (var prefab in predefinedPoolPrefabs)
            {
                if (prefab == null)
                {
                    // empty space
                    continue;
                }

                var instant = GameObject.Instantiate(prefab);
                var pool = instant.GetComponent<EffectPool>();
                Debug.Assert(pool != null);

                // Passing false keeps the local values, so the pool is placed relative to the
                // group.
                pool.transform.SetParent(transform, false);
                pool.transform.localPosition = Vector3.zero;

                // Renaming to the prefab name drops the "(Clone)" suffix that Instantiate adds to
                // copies.
                pool.name = prefab.name;

                // Indexer assignment, so a duplicate identifier replaces the earlier entry instead
                // of throwing.
                table[pool.Identifier] = pool;
            }

            // Also registers pools already placed under the group in the scene; pools created in
            // the loop above are children now and are assigned to their keys again.
            var component_pools = GetComponentsInChildren<EffectPool>(true);
            foreach(var p in component_pools)
            {
                table[p.Identifier] = p;
            }
        }
    }
    public class EffectPoolGroup : BaseEffectPoolGroup
    {
        public static EffectPoolGroup Instance { get; private set; }

        void Awake()
        {
            // Filling the table in Awake means it is ready even when no injection takes place.
            Initialize();

            Debug.Assert(Instance == null);
            Instance = this;
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }

        public static BaseEffect MustSpawn(GameObject prefab, Vector3 pos)
        {
            if(Instance != null)
            {
                var pool = Instance.GetPool(prefab.name);
                return pool.Spawn(pos);
            }

            // With no group in the scene the prefab is instantiated unpooled and OnSpawned is
            // called directly, so callers still get a started effect.
            var obj = GameObject.Instantiate(prefab);
            obj.transform.position = pos;
            var e = obj.GetComponent<BaseEffect>();
            e.OnSpawned();
            return e;
        }

        public static BaseEffect MustSpawn(GameObject prefab)
        {
            return MustSpawn(prefab, Vector3.zero);
        }
    }
}
