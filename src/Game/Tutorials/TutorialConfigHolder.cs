/*
 * Applies loaded tutorial configs to the shared TutorialConfig.Instance instead of registering a
 * singleton of its own.
 */
using UnityEngine;

using Assets.QuaneRio.Utils;


namespace Assets.Game.Tutorials
{
    class TutorialConfigHolder : ConfigHolder<TutorialConfig>
    {
        public TutorialConfigHolder()
        { }

        /// <summary>
        /// The first config becomes the instance. Later configs are merged into it with Overwrite,
        /// so existing references stay valid, and Apply runs on every call.
        /// </summary>
        protected override void ApplyConfig(TutorialConfig config)
        {   
            if (TutorialConfig.Instance == null)
            {
                TutorialConfig.Instance = config;
            }
            else
            {
                TutorialConfig.Instance.Overwrite(config);
            }

            TutorialConfig.Instance.Apply();
        }

        protected override void RegisterSingleton()
        {}

        protected override void UnregisterSingleton()
        {}
    }
}
