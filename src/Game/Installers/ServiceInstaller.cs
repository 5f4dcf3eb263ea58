/*
 * Builds a SystemRandomGenerator from the inspector settings and provides it to
 * RandomGeneratorLocator; nothing is bound in the container.
 */
using UnityEngine;
using Zenject;

using Assets.QuaneRio.Service;

namespace Assets.Game.Installers {
  internal class ServiceInstaller : MonoInstaller {
    public SystemRandomGenerator.Settings randomSettings;

    public override void InstallBindings() {
      RandomGeneratorLocator.Provide( new SystemRandomGenerator( randomSettings ) );
    }
  }
}
