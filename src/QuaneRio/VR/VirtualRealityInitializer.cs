using Assets.QuaneRio.Utils;
using Assets.Game.Util;

namespace Assets.QuaneRio.VR
{
    /// <summary>
    /// Holds the launcher's VR settings and applies them at start. The first config becomes
    /// VirtualRealityConfig.Instance; a later one copies its values into it, so references already
    /// held stay valid.
    /// </summary>
    public class VirtualRealityInitializer : ConfigHolder<VirtualRealityConfig>
    {
        protected override void ApplyConfig(VirtualRealityConfig config)
        {
            if (VirtualRealityConfig.Instance == null)
            {
                VirtualRealityConfig.Instance = config;
            }
            else
            {
                VirtualRealityConfig.Instance.Overwrite(config);
            }

            VirtualRealityConfig.Instance.Apply();
        }

        protected override void RegisterSingleton()
        {
        }

        protected override void UnregisterSingleton()
        {
        }
    }
}
