/*
 * Connects the global UI clip group to AudioClipRegistry, binds that same object as a single
 * instance, and returns it alone from GetGroups.
 */
using Zenject;

using Assets.Game.Sounds;

namespace Assets.Game.Installers.Sounds {
  internal class GlobalClipInstaller : BaseAudioClipInstaller {
    public GlobalUIClipAssets globalUiClipAssets;

    public override void InstallBindings() {
      AudioClipRegistry.Instance.Connect( globalUiClipAssets );
      Container.Bind<GlobalUIClipAssets>().FromInstance( globalUiClipAssets ).AsSingle();
    }

    public override object [] GetGroups() {
      return new object[] {
        globalUiClipAssets
      };
    }
  }
}
