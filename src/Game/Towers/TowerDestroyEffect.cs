/*
 * Spawns one pooled effect per Settings entry when Play is called, each at its configured
 * transform and parented to it. Pools are looked up by prefab name in an effect pool group, either
 * through the injected Construct call or, in Start, through the group's static instance. The
 * initialized flag lets only the first of these assign pools. If Play runs before either, GetPool
 * falls back to the pool returned by DummyEffectPool.For for the prefab's game object.
 */
using System;
using Assets.QuaneRio;
using Assets.QuaneRio.Extensions;
using UnityEngine;
using Zenject;
using Vexe.Runtime.Types;

namespace Assets.Game.Towers
{
    public class TowerDestroyEffect : BaseBehaviour
    {
        [Serializable]
        public class Settings
        {
            public Effects.BaseEffect prefab;
            public Transform tr;
            [HideInInspector]
            public QuaneRio.Pools.IComponentPool<Effects.BaseEffect> pool;

            public QuaneRio.Pools.IComponentPool<Effects.BaseEffect> GetPool()
            {
                if(pool == null)
                {
                    pool = Effects.DummyEffectPool.For(prefab.gameObject);
                }
                return pool;
            }
        }

        public Settings[] settings;

        private bool initialized;

        [Inject]
        public void Construct(Effects.EffectPoolGroup poolgroup)
        {
            this.Initialize(poolgroup);
        }

        void Start()
        {
            if (Effects.EffectPoolGroup.Instance != null)
            {
                Initialize(Effects.EffectPoolGroup.Instance);
            }
        }

        void Initialize(Effects.EffectPoolGroup poolgroup)
        {
            if(initialized) { return; }
            initialized = true;

            foreach (var setting in settings)
            {
                Debug.Assert(setting.prefab != null);
                string name = setting.prefab.name;
                var pool = poolgroup.GetPool(name);
                Debug.Assert(pool != null);
                setting.pool = pool;
            }
        }

        public void Play()
        {
            foreach(var setting in settings)
            {
                var effect = setting.GetPool().Spawn(setting.tr);
                effect.SetParent(setting.tr);
            }
        }
    }
}
