/*
 * Connects the sound effect, UI and character clip groups to the shared AudioClipRegistry and
 * binds each as a single injectable instance. GetGroups returns the same three objects.
 */
using System;

using UnityEngine;

using Assets.QuaneRio;
using Assets.Game.Sounds;

namespace Assets.Game.Installers.Sounds {

  public class AudioClipInstaller : BaseAudioClipInstaller {
    public SoundEffectAssets soundEffectAssets;
    public UIClipAssets uiClipAssets;
    public CharacterClipAssets characterAssets;

    public override void InstallBindings() {
      AudioClipRegistry.Instance.Connect( soundEffectAssets );
      AudioClipRegistry.Instance.Connect( uiClipAssets );
      AudioClipRegistry.Instance.Connect( characterAssets );

      Container.Bind<SoundEffectAssets>().FromInstance( soundEffectAssets ).AsSingle();
      Container.Bind<UIClipAssets>().FromInstance( uiClipAssets ).AsSingle();
      Container.Bind<CharacterClipAssets>().FromInstance( characterAssets ).AsSingle();
    }

    public override object [] GetGroups() {
      return new object[] {
        soundEffectAssets,
        uiClipAssets,
        characterAssets
      };
    }
  }

  /// <summary>
  /// Serializable so it nests in the installer's inspector; each clip field names its expected file
  /// in AssetName.
  /// </summary>
  [Serializable]
  public class SoundEffectAssets {
    [Header( "38. 게임 시작 건물 등장" )]
    [AssetName( "38_TowerRising.wav" )]
    public AudioClip towerRising;
  }
}
