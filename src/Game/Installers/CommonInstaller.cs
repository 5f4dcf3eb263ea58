/*
 * Publishes CommonSettings both as a container singleton and through a static Instance, so code
 * outside injection can read it. It also binds spell settings whose drop height is taken from
 * uiLayerHeight.
 */
using Assets.Game.Effects;
using Assets.Game.Spells;
using Assets.Game.UI;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
  [System.Serializable]
  public class CommonSettings
  {
    public static CommonSettings Instance { get; set; }


    public bool showMeleeRange;


    public float uiLayerHeight = 3.3f;
    public int gravityScaled = -1000;
    public float Gravity
    {
      get
      {
        // Gravity is stored as a scaled integer and divided by 100 on read. The default of -1000
        // gives -10.
        return gravityScaled * 0.01f;
      }
    }

    [SerializeField]
    float zFightingFloorOffset = 0.01f;
    public float ZFightingFloorOffset
    {
      get
      {
        // The stored offset is multiplied by the scene's world scale. With the default 0.01 and a
        // scale of 2, the result is 0.02.
        float scale = QuaneRio.Utils.SceneScale.WorldScale;
        return zFightingFloorOffset * scale;
      }
    }


    public float delay_hideTroopStatusBarAfterDead = 0.5f;
    public float delay_hideTowerStatusBarAfterDead = 0.5f;
  }

  public class CommonInstaller : MonoInstaller
  {
    public CommonSettings settings;

    public override void InstallBindings()
    {
      Container.BindInstance(settings)
        .AsSingle();

      // Instance is assigned while bindings are installed, so it stays null until this installer
      // has run.
      CommonSettings.Instance = settings;
      
      Container.BindInstance(new Game.Spells.Spell.Settings()
      {
        dropHeight = settings.uiLayerHeight,
      });
    }
  }
}
