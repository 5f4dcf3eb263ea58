/*
 * A pool group registered as a single static Instance in Awake, with a static helper that spawns
 * from the pool named after the prefab, or, when no instance exists, instantiates the prefab
 * directly and calls OnSpawned on it.
 */
using UnityEngine;

namespace Assets.Game.Effects
{
    class CraneEffectPoolGroup : BaseEffectPoolGroup
    {
        public static CraneEffectPoolGroup Instance { get; private set; }

        void Awake()
        {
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
            if (Instance != null)
            {
                var pool = Instance.GetPool(prefab.name);
                return pool.Spawn(pos);
            }

            // This copy comes from no pool; the caller gets the BaseEffect from the prefab's root
            // object.
            var obj = GameObject.Instantiate(prefab);
            obj.transform.position = pos;
            var e = obj.GetComponent<BaseEffect>();
            e.OnSpawned();
            return e;
        }

        public static BaseEffect MustSpawn(GameObject prefab)
        {
            // Spawns at the world origin.
            return MustSpawn(prefab, Vector3.zero);
        }
    }
}
