/*
 * Exposes the keyboard deploy troop lists in two ways: as a static Instance and as a container
 * binding. Both point to the same inspector object.
 */
using UnityEngine;
using Zenject;
using Assets.Game.Core;

namespace Assets.Game.Installers
{
  [System.Serializable]
  public class KeyboardDeploySettings
  {
    public static KeyboardDeploySettings Instance;

    public EntityType[] playerTroops;
    public EntityType[] opponentTroops;
  }


  internal class DebugInstaller : MonoInstaller
  {
    public KeyboardDeploySettings keyboardDeploySettings;


    public override void InstallBindings()
    {
      // Static and injected access see one shared object, so a change made through either is
      // visible through the other.
      KeyboardDeploySettings.Instance = keyboardDeploySettings;
      Container.Bind<KeyboardDeploySettings>().FromInstance(keyboardDeploySettings);
    }
  }
}
