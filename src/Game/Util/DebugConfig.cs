/*
 * A serializable config holding one debug flag; the static Instance holds the active copy, and
 * Overwrite copies the flag in from another DebugConfig.
 */
using Assets.QuaneRio.Utils;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Util {
  [System.Serializable]
  public class DebugConfig : IConfig {
    public bool isDebug;
    static DebugConfig() {
      Debug.Assert(Instance == null);
    }

    public static DebugConfig Instance { get; set; }

    public void Overwrite(IConfig config) {
      var casted = config as DebugConfig;
      Debug.Assert(!(casted == null));
      isDebug = casted.isDebug;
    }
    public void Apply() {

    }
  }
}
