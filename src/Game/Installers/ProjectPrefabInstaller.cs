/*
 * Empty installer: InstallBindings registers nothing in the container.
 */
using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Assets.Game.Installers {
  internal class ProjectPrefabInstaller : MonoInstaller {
    public override void InstallBindings() {
    }
  }
}
