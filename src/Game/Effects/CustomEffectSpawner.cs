/*
 * Two implementations of IEffectSpawner: one that never spawns, and a component that spawns its
 * configured prefab either from the pool named after it or, when no pool was resolved, by
 * instantiating a new copy under itself. The pool lookup runs at injection, and Start only logs
 * when a prefab is set but no pool was found.
 */
using Assets.QuaneRio.Extensions;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Effects
{
    public class DummyEffectSpawner : IEffectSpawner
    {
        /// <summary>
        /// The class holds no state, so one shared instance can serve every caller.
        /// </summary>
        public static readonly DummyEffectSpawner Instance = new DummyEffectSpawner();

        public bool CanSpawn()
        {
            // Returns false, so callers that check CanSpawn never reach the Spawn methods, which
            // return null.
            return false;
        }

        public BaseEffect Spawn()
        {
            return null;
        }

        public BaseEffect Spawn(Transform t)
        {
            return null;
        }
    }

    public class CustomEffectSpawner : BaseBehaviour, IEffectSpawner
    {
        public Transform tr;

        [Comment("effect pool based")]
        public GameObject prefab;
        
        EffectPool pool;

        [Inject]
        public void Construct(EffectPoolGroup poolgroup)
        {
            // With no prefab the spawner stays inert and no lookup is made.
            if (prefab != null)
            {
                pool = poolgroup.GetPool(prefab.name);
                Debug.Assert(pool != null);
            }
        }

        void Start()
        {
            if (prefab == null)
            {
                return;
            }

            if (pool == null)
            {
                Debug.LogFormat("Cannot find effect pool for '{0}'", prefab.name);
            }
        }

        /// <summary>
        /// Depends only on the prefab, not the pool, because Spawn falls back to instantiating when
        /// no pool was found.
        /// </summary>
        public bool CanSpawn()
        {
            return prefab != null;
        }

        public BaseEffect Spawn()
        {
            // Uses the tr field as the spawn target.
            return Spawn(tr);
        }

        public BaseEffect Spawn(Transform t)
        {
            if(pool != null)
            {
                return SpawnFromPool(t);
            }

            // NOTE: no components caching
            // if you use this branch, you must pay attention to first tick
            return SpawnRealtime(t);
        }

        BaseEffect SpawnFromPool(Transform t)
        {
            return pool.Spawn(t);
        }

        /// <summary>
        /// The new copy is parented to this spawner's object with its local position, rotation and
        /// scale reset, so it sits exactly on the spawner; unlike EffectPoolGroup.MustSpawn's
        /// fallback, OnSpawned is not called here.
        /// </summary>
        BaseEffect SpawnRealtime(Transform t)
        {
            var obj = Instantiate(prefab);
            var e = obj.MustGetComponent<BaseEffect>();
            e.SetParent(gameObject);
            e.transform.localPosition = Vector3.zero;
            e.transform.localRotation = Quaternion.identity;
            e.transform.localScale = Vector3.one;
            return e;
        }
    }
}
