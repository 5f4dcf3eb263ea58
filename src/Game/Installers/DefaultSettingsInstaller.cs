/*
 * Binds the settings set in the inspector for music, entity status display, the troop shelf and
 * the manual troop animator modifier. It also creates one VolumeTable from its prefab.
 */
using Assets.Game.Effects;
using Assets.Game.Sounds;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
  [System.Serializable]
  public class EntityInformationSettings
  {
    /// <summary>
    /// Both status flags start as true when the component is first added in the inspector.
    /// </summary>
    public bool showTroopStatus = true;
    public bool showTowerstatus = true;
  }
  

  [System.Serializable]
  public class TroopShelfSettings
  {
    public bool showShelf = true;
  }

  

  public class DefaultSettingsInstaller : MonoInstaller
  {
    public MusicConfigSettings musicConfigSettings;
    public VolumeTable volumeTablePrefab;

    public EntityInformationSettings entityInformationSettings;

    public TroopShelfSettings troopShelfSettings;

    public ManualTroopAnimatorModifier.Settings manualTroopAnimatorModifierSettings;

    public override void InstallBindings()
    {
      Container.Bind<MusicConfigSettings>().FromInstance(musicConfigSettings);
      // The VolumeTable prefab is instantiated once, on its first resolve, and is then shared.
      Container.Bind<VolumeTable>().FromComponentInNewPrefab(volumeTablePrefab).AsSingle();

      Container.Bind<EntityInformationSettings>().FromInstance(entityInformationSettings).AsSingle();

      Container.Bind<TroopShelfSettings>().FromInstance(troopShelfSettings).AsSingle();

      Container.Bind<ManualTroopAnimatorModifier.Settings>()
        .FromInstance(manualTroopAnimatorModifierSettings).AsSingle();
    }
  }
}
