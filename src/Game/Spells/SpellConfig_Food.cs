/*
 * Keeps one static SpellConfig_Food. The first config a holder applies becomes the Instance, and
 * later ones overwrite its gear speeds. Apply then runs, and it does nothing here.
 */
using System;
using Assets.QuaneRio.Utils;
using Assets.Game.Effects;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellConfig_Food : IConfig
    {
        public static SpellConfig_Food Instance;

        public float[] gearSpeeds = { 1080f, 1080f };

        public void Apply()
        { }

        public void Overwrite(IConfig config)
        {
            var another = config as SpellConfig_Food;
            // Copies the array rather than the reference, so later edits to the incoming config's
            // array do not reach the Instance. The incoming config must be a SpellConfig_Food.
            gearSpeeds = (float[])another.gearSpeeds.Clone();
        }
    }

    internal class SpellConfigHolder_Food : ConfigHolder<SpellConfig_Food>
    {
        [Zenject.Inject]
        public void Construct(EffectPoolGroup poolgroup)
        { }

        protected override void ApplyConfig(SpellConfig_Food config)
        {
            if (SpellConfig_Food.Instance == null)
            {
                SpellConfig_Food.Instance = config;
            }
            else
            {
                SpellConfig_Food.Instance.Overwrite(config);
            }

            SpellConfig_Food.Instance.Apply();
        }

        protected override void RegisterSingleton()
        { }

        protected override void UnregisterSingleton()
        { }
    }
}
