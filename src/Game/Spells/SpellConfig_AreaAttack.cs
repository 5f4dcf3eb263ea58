/*
 * Holds the area-attack spell config as one static Instance. The first config a holder applies
 * becomes the Instance itself, and each later one is merged into it through Overwrite before Apply
 * runs. The class has no fields, so Overwrite only asserts the incoming type.
 */
using System;
using Assets.QuaneRio.Utils;
using Assets.Game.Effects;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellConfig_AreaAttack : IConfig
    {
        public static SpellConfig_AreaAttack Instance;

        public void Apply()
        {

        }

        public void Overwrite(IConfig config)
        {
            var another = config as SpellConfig_AreaAttack;
            Debug.Assert(another != null);
        }
    }

    internal class SpellConfigHolder_AreaAttack : ConfigHolder<SpellConfig_AreaAttack>
    {
        [Zenject.Inject]
        public void Construct(EffectPoolGroup poolgroup)
        {
        }

        /// <summary>
        /// The first call stores the given object by reference, and later calls keep that object
        /// and merge into it.
        /// </summary>
        protected override void ApplyConfig(SpellConfig_AreaAttack config)
        {
            if (SpellConfig_AreaAttack.Instance == null)
            {
                SpellConfig_AreaAttack.Instance = config;
            }
            else
            {
                SpellConfig_AreaAttack.Instance.Overwrite(config);
            }

            SpellConfig_AreaAttack.Instance.Apply();
        }

        protected override void RegisterSingleton()
        { }

        protected override void UnregisterSingleton()
        { }
    }
}
