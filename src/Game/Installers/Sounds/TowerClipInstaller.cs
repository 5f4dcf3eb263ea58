/*
 * Connects the tower clip group to AudioClipRegistry, binds that object as a single instance, and
 * returns it alone from GetGroups.
 */
using Zenject;
using Assets.Game.Sounds;

namespace Assets.Game.Installers.Sounds {

  internal class TowerClipInstaller : BaseAudioClipInstaller {
    public TowerClipAssets towerAssets;

    public override void InstallBindings() {
      AudioClipRegistry.Instance.Connect( towerAssets );
      Container.Bind<TowerClipAssets>().FromInstance( towerAssets ).AsSingle();
    }

    public override object [] GetGroups() {
      return new object[] {
        towerAssets
      };
    }
  }
}
