/*
 * Keeps one static SpellConfig_Pick. The first config a holder applies becomes the Instance by
 * reference. Later configs are passed to Overwrite, which copies no fields, and then to Apply,
 * which does nothing.
 */
using System;
using Assets.QuaneRio.Utils;
using Assets.Game.Effects;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellConfig_Pick : IConfig
    {
        public static SpellConfig_Pick Instance;

        public void Apply()
        { }

        public void Overwrite(IConfig config)
        {
            var another = config as SpellConfig_Pick;
        }
    }

    internal class SpellConfigHolder_Pick : ConfigHolder<SpellConfig_Pick>
    {
        [Zenject.Inject]
        public void Construct(EffectPoolGroup poolgroup)
        { }

        /// <summary>
        /// Follows the same first-wins, merge-after pattern as the other spell config holders.
        /// </summary>
        protected override void ApplyConfig(SpellConfig_Pick config)
        {
            if (SpellConfig_Pick.Instance == null)
            {
                SpellConfig_Pick.Instance = config;
            }
            else
            {
                SpellConfig_Pick.Instance.Overwrite(config);
            }

            SpellConfig_Pick.Instance.Apply();
        }

        protected override void RegisterSingleton()
        { }

        protected override void UnregisterSingleton()
        { }
    }
}
