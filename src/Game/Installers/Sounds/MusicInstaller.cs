/*
 * Connects the music clip group to AudioClipRegistry, binds the same object as a single instance,
 * and reports it through GetGroups.
 */
using Zenject;

using Assets.Game.Sounds;

namespace Assets.Game.Installers.Sounds {
  internal class MusicInstaller : BaseAudioClipInstaller {
    public MusicAssets musicAssets;

    public override void InstallBindings() {
      AudioClipRegistry.Instance.Connect( musicAssets );
      Container.Bind<MusicAssets>().FromInstance( musicAssets ).AsSingle();
    }

    public override object [] GetGroups() {
      return new object[] {
        musicAssets
      };
    }
  }
}
