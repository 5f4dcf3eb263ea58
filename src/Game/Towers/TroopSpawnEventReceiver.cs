/*
 * Spawns an effect at each transform in trs when PlayEffect is called while the component is
 * enabled. The pool is fetched once at injection time from the pool group, keyed by the prefab's
 * name, and only when a prefab is assigned.
 */
using Assets.QuaneRio;
using UnityEngine;
using Zenject;
using Vexe.Runtime.Types;

namespace Assets.Game.Towers
{
    class TroopSpawnEventReceiver : BaseBehaviour
    {
        public GameObject prefab;
        public Transform[] trs;

        Game.Effects.EffectPool pool;

        [Inject]
        public void Construct(Game.Effects.EffectPoolGroup poolgroup)
        {
            if(prefab != null)
            {
                var key = prefab.name;
                this.pool = poolgroup.GetPool(key);
            }
        }

        void Start()
        {
        }

        public void PlayEffect()
        {
            if (!enabled) { return; }

            if (trs != null)
            {
                foreach (var tr in trs)
                {
                    var effect = pool.Spawn(tr);
                }
            }
        }
    }
}
