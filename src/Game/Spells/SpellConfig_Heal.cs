/*
 * Keeps one static SpellConfig_Heal. The first config a holder applies becomes the Instance by
 * reference. Later ones go through Overwrite, which only asserts the type because the class has no
 * fields. Apply runs after each call and does nothing.
 */
using System;
using Assets.QuaneRio.Utils;
using Assets.Game.Effects;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellConfig_Heal : IConfig
    {
        public static SpellConfig_Heal Instance;

        public void Apply()
        { }

        public void Overwrite(IConfig config)
        {
            var another = config as SpellConfig_Heal;
            Debug.Assert(another != null);
        }
    }

    internal class SpellConfigHolder_Heal : ConfigHolder<SpellConfig_Heal>
    {
        [Zenject.Inject]
        public void Construct(EffectPoolGroup poolgroup)
        { }

        protected override void ApplyConfig(SpellConfig_Heal config)
        {
            if (SpellConfig_Heal.Instance == null)
            {
                SpellConfig_Heal.Instance = config;
            }
            else
            {
                SpellConfig_Heal.Instance.Overwrite(config);
            }

            SpellConfig_Heal.Instance.Apply();
        }

        /// <summary>
        /// These overrides are empty, so the static Instance set in ApplyConfig is the only shared
        /// handle to the config.
        /// </summary>
        protected override void RegisterSingleton()
        { }

        protected override void UnregisterSingleton()
        { }
    }
}
