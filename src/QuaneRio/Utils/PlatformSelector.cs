/*
 * ConfigHolder for PlatformConfig that makes the applied config the shared PlatformConfig.Instance
 * and applies it. It also offers inspector buttons for choosing the platform. The singleton
 * overrides do nothing, leaving the static Instance as the only shared reference.
 */
using UnityEngine;
using Zenject;

namespace Assets.QuaneRio.Utils
{
    using Vexe.Runtime.Types;

    public class PlatformSelector : ConfigHolder<PlatformConfig>, IInitializable
    {
        protected override void RegisterSingleton()
        {
        }

        protected override void UnregisterSingleton()
        {
        }

        protected override void ApplyConfig(PlatformConfig config)
        {
            // The first config becomes Instance. Later configs are copied into the existing
            // Instance, so references already held to it stay valid.
            if (PlatformConfig.Instance == null)
            {
                PlatformConfig.Instance = config;
            }
            else
            {
                PlatformConfig.Instance.Overwrite(config);
            }

            PlatformConfig.Instance.Apply();
        }

        [Show]
        private void SetAsGearVR()
        {
            // Changes only the held Config; PlatformConfig.Instance is unaffected until
            // ApplyConfig runs.
            Config.Platform = PlatformType.GearVR;
            Config.SwitchEditorScenes(gameObject, Config.Platform);
        }

        [Show]
        private void SetAsDaydream()
        {
            Config.Platform = PlatformType.Daydream;
            Config.SwitchEditorScenes(gameObject, Config.Platform);
        }

        [Show]
        private void EnableAllScenes()
        {
        }
    }
}
