/*
 * Keeps one static SpellConfig_Meteor that holds a trigger delay. The first config a holder
 * applies becomes the Instance, and each later one copies its triggerDelay into it. Apply runs
 * afterwards and does nothing.
 */
using System;
using Assets.QuaneRio.Utils;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellConfig_Meteor : IConfig
    {
        public static SpellConfig_Meteor Instance;

        public float triggerDelay = 0.5f;

        public void Apply()
        { }

        public void Overwrite(IConfig config)
        {
            var another = config as SpellConfig_Meteor;
            Debug.Assert(another != null);

            // Only triggerDelay is copied. The Instance object itself never changes once set, so
            // references to it stay valid.
            triggerDelay = another.triggerDelay;
        }
    }

    internal class SpellConfigHolder_Meteor : ConfigHolder<SpellConfig_Meteor>
    {
        protected override void ApplyConfig(SpellConfig_Meteor config)
        {
            if (SpellConfig_Meteor.Instance == null)
            {
                SpellConfig_Meteor.Instance = config;
            }
            else
            {
                SpellConfig_Meteor.Instance.Overwrite(config);
            }

            SpellConfig_Meteor.Instance.Apply();
        }

        protected override void RegisterSingleton()
        { }

        protected override void UnregisterSingleton()
        { }
    }
}
