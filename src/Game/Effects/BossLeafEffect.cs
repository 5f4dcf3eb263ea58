/*
 * Spawns one inactive copy of prefab for each transform in trs and, on Start, attaches each copy
 * to its transform, activates it and plays its particles; when the Actor on the same object
 * reports death, every copy's particles are stopped. Initialize is guarded by a flag, so whichever
 * of injection or Awake runs first does the work and the other returns at once. Start relies on
 * Initialize having filled the arrays and on an Actor component being present.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using UnityEngine;
using Vexe.Runtime.Types;
using YounGenTech.HealthScript;
using Zenject;

namespace Assets.Game.Effects
{
    class BossLeafEffect : BaseBehaviour
    {
        Actor actor;
        public Transform[] trs;
        public GameObject prefab;
        GameObject[] effects;
        CombinedParticleSystem[] pss;

        /// <summary>
        /// Set on the first Initialize call so the prefab copies are created once even though both
        /// Construct and Awake call Initialize.
        /// </summary>
        bool initialized;

        [Inject]
        public void Construct()
        {
            Initialize();
        }

        void Initialize()
        {
            if(initialized)
            {
                return;
            }

            initialized = true;

            // The three arrays share indices: effects[i] and pss[i] belong to the transform
            // trs[i].
            effects = new GameObject[trs.Length];
            pss = new CombinedParticleSystem[trs.Length];

            for (var i = 0; i < effects.Length; ++i)
            {
                var instant = GameObject.Instantiate(prefab);
                instant.SetActive(false);

                effects[i] = instant;
                // The particle group is captured at creation so Start and OnDead can reuse it
                // without searching the hierarchy again.
                pss[i] = CombinedParticleSystem.FromGameObject(instant);
            }
        }

        void Awake()
        {
            Initialize();
        }

        void Start()
        {
            actor = gameObject.MustGetComponent<Actor>();
            // The lambda ignores the argument passed by OnDeath and only forwards the event to
            // OnDead.
            actor.Health.OnDeath.AddListener(a => OnDead());

            for (var i = 0; i < trs.Length; ++i)
            {
                var tr = trs[i];
                var effect = effects[i];

                effect.SetParent(tr);
                // Parenting first, then zeroing the local position, puts the copy exactly on its
                // transform.
                effect.transform.localPosition = Vector3.zero;
                effect.SetActive(true);

                pss[i].Play();
            }
        }

        void OnDead()
        {
            for (var i = 0; i < effects.Length; ++i)
            {
                var effect = effects[i];
                var ps = pss[i];

                ps.Stop();
            }
        }
    }
}
