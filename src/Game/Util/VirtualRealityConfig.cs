using Assets.QuaneRio.Utils;
using UnityEngine.VR;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Util {
  /// <summary>
  /// VR rendering settings: the eye texture's render scale in percent (100 = the device's native
  /// size). Setting it applies it at once.
  /// </summary>
  [System.Serializable]
  public class VirtualRealityConfig : IConfig {
    public int renderScalePercent = 100;

    public static VirtualRealityConfig Instance { get; set; }

    public int RenderScalePercent {
      get { return renderScalePercent; }
      set {
        renderScalePercent = value;
        Apply();
      }
    }

    public void Overwrite(IConfig config) {
      var casted = config as VirtualRealityConfig;
      Debug.Assert(!(casted == null));
      renderScalePercent = casted.renderScalePercent;
    }

    public void Apply() {
      VRSettings.renderScale = renderScalePercent / 100f;
    }
  }
}
