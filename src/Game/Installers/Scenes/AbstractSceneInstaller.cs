/*
 * Runs a subclass's bindings, then gives each listed type a fixed execution order, with the
 * earliest entry running first.
 */
using System;

using UnityEngine;
using Zenject;


namespace Assets.Game.Installers.Scenes {
  internal abstract class AbstractSceneInstaller : MonoInstaller {
    protected AbstractSceneInstaller() {
    }

    protected abstract void InstallCustomBindings();
    protected abstract Type[] GetPriorities();

    public override void InstallBindings() {
      InstallCustomBindings();
      Type[] priorities = GetPriorities();

      int step    = 1;
      int relvPrv = - 99;
      for( int i = 0; i < priorities.Length; i++ ) {
        // Entry i gets -99 + i, so entry 0 gets -99 and entry 1 gets -98. Negative orders run
        // before the default order 0.
        int executionOrder = relvPrv + i * step;
        Type t = priorities[i];
        Container.BindExecutionOrder( t, executionOrder );
      }
    }
  }
}
