/*
 * Applies a loaded DebugConfig: the first one becomes DebugConfig.Instance, later ones only
 * overwrite its flag, and Apply runs on the active instance each time.
 */
using Assets.QuaneRio.Utils;
using UnityEngine;

namespace Assets.Game.Util {
  class DebugConfigHolder : ConfigHolder<DebugConfig> {
    protected override void ApplyConfig(DebugConfig config) {
      if (DebugConfig.Instance == null) {
        DebugConfig.Instance = config;
      } else {
        DebugConfig.Instance.Overwrite(config);
      }

      DebugConfig.Instance.Apply();
    }
    protected override void RegisterSingleton() { }
    protected override void UnregisterSingleton() { }
  }
}
