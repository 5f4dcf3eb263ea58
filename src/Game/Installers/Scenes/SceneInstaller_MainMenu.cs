using System;
using Zenject;

using Assets.Game.Scenes;

namespace Assets.Game.Installers.Scenes {
  // --------------------------------------------------------------------- //
  // Begin : 전역 scene progress설정
  internal class SceneInstaller_MainMenu : AbstractSceneInstaller {
    // --------------------------------------------------------------------- //
    public SceneInitializer_MainMenu sceneInitializer;

    // --------------------------------------------------------------------- //
    protected override Type[] GetPriorities() {
      // The main menu initializer is the only type here, so it alone gets the earliest order, -99.
      Type[] priorities = new Type[] {
        typeof( SceneInitializer_MainMenu ),
      };
      return priorities;
    }

    /// <summary>
    /// The bound object is the scene instance set in the inspector; it is not created from a
    /// prefab.
    /// </summary>
    protected override void InstallCustomBindings() {
      // 전역 scene process에서 가장 먼저 실행될 것
      // 나머지 다른 IInitializable객체들은 모두 SceneInitializer에서 priority 정보를 가질 것임.
      Container.Bind<IInitializable>().
                To<SceneInitializer_MainMenu>().
                FromInstance( sceneInitializer );
    }
  }
  // --------------------------------------------------------------------- //

}
