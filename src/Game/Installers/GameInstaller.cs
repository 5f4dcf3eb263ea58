/*
 * Binds WorldFacade to one instance instantiated from worldPrefab and shared by every consumer of
 * this container.
 */
using UnityEngine;

using Zenject;

using Assets.Game.DataSheets;
using Assets.Game.Entities;
using Assets.Game.UI;

namespace Assets.Game.Installers {
  public class GameInstaller : MonoInstaller {
    public WorldFacade worldPrefab;

    public override void InstallBindings() {
      Container.Bind<WorldFacade>().FromComponentInNewPrefab( worldPrefab ).AsSingle();
    }
  }
}
