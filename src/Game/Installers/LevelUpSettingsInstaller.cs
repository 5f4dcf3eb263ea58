/*
 * Hands the LevelUpSettings asset to the container and also stores it in the static
 * LevelUpSettings.Instance for code that does not use injection.
 */
using UnityEngine;
using Zenject;

using Assets.Game.Core;

namespace Assets.Game.Installers {
  [CreateAssetMenu( menuName = "Installers/LevelUpSettingsInstaller" )]
  public class LevelUpSettingsInstaller : ScriptableObjectInstaller {
    public LevelUpSettings settings;

    public override void InstallBindings() {
      Container.BindInstance( settings );
      LevelUpSettings.Instance = settings;
    }
  }
}
