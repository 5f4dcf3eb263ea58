/*
 * Binds the scene's SceneInitializer_Combat instance as an IInitializable so Zenject calls its
 * Initialize. It also places that type at the head of the execution order through the base class.
 */
using UnityEngine;
using Zenject;

using Assets.Game.Scenes;
using System;

namespace Assets.Game.Installers.Scenes {
  internal class SceneInstaller_Combat : AbstractSceneInstaller {
    // --------------------------------------------------------------------- //
    public SceneInitializer_Combat  sceneInitializer;

    // --------------------------------------------------------------------- //
    protected override Type[] GetPriorities() {
      // With one entry, this type gets order -99; types added after it would get -98, -97 and so
      // on.
      Type[] priorities = new Type[] {
        typeof( SceneInitializer_Combat ),
      };
      return priorities;
    }

    protected override void InstallCustomBindings() {
      // 전역 scene process에서 가장 먼저 실행될 것
      // 나머지 다른 IInitializable객체들은 모두 SceneInitializer_Combat에서 priority 정보를 가질 것임.
      Container.Bind<IInitializable>().
                To<SceneInitializer_Combat>().
                FromInstance( sceneInitializer );
    }
  }
}
