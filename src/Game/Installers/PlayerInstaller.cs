/*
 * Installs nothing; InstallBindings is empty, so the container gains no bindings here.
 */
using UnityEngine;
using Zenject;

using Assets.QuaneRio;
using Assets.Game.Core;
using Assets.Game.DataSheets;



namespace Assets.Game.Installers {
  public class PlayerInstaller : MonoInstaller {

    public override void InstallBindings() {
      
    }
  }
}
