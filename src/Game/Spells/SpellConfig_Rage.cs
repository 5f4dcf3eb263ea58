/*
 * Keeps one static SpellConfig_Rage. The first config a holder applies becomes the Instance by
 * reference, and later ones are passed to Overwrite and then Apply. Both copy nothing, because the
 * class has no fields.
 */
using System;
using Assets.QuaneRio.Utils;
using Assets.Game.Effects;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellConfig_Rage : IConfig
    {
        public static SpellConfig_Rage Instance;

        public void Apply()
        { }

        public void Overwrite(IConfig config)
        {
            var another = config as SpellConfig_Rage;
            Debug.Assert(another != null);
        }
    }

    internal class SpellConfigHolder_Rage : ConfigHolder<SpellConfig_Rage>
    {
        [Zenject.Inject]
        public void Construct(EffectPoolGroup poolgroup)
        {
        }

        /// <summary>
        /// A later config never replaces Instance. It is handed to Overwrite, which for this
        /// field-less class only asserts its type.
        /// </summary>
        protected override void ApplyConfig(SpellConfig_Rage config)
        {
            if (SpellConfig_Rage.Instance == null)
            {
                SpellConfig_Rage.Instance = config;
            }
            else
            {
                SpellConfig_Rage.Instance.Overwrite(config);
            }

            SpellConfig_Rage.Instance.Apply();
        }

        protected override void RegisterSingleton()
        { }

        protected override void UnregisterSingleton()
        { }
    }
}
