/*
 * Binds the entity pool model as one shared instance and registers the status views for towers,
 * troops and bosses once per team. Each view type is bound twice, under the Team enum names Alpha
 * and Bravo as ids. Every resolve instantiates a fresh copy of that team's prefab.
 */
using System;

using UnityEngine;

using Zenject;

using Assets.QuaneRio;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.UI.Combat.StatusBars;

namespace Assets.Game.Installers {

  public class EntityPoolInstaller : MonoInstaller {
    /// <summary>
    /// Six prefab slots, one per team and view kind. Each prefab must carry the matching
    /// TowerInformation, TroopInformation or BossInformation component.
    /// </summary>
    [Serializable]
    public class PrefabConfig {
      public GameObject entityInformationAlphaTowerPrefab;
      public GameObject entityInformationAlphaTroopPrefab;
      public GameObject entityInformationAlphaBossPrefab;
      public GameObject entityInformationBravoTowerPrefab;
      public GameObject entityInformationBravoTroopPrefab;
      public GameObject entityInformationBravoBossPrefab;
    }

    public PrefabConfig prefabs;

    public override void InstallBindings() {
      Container.Bind<EntityPoolModel>().AsSingle();

      // Consumers must ask with the same string, for example Team.Alpha.ToString(), to get this
      // team's prefab rather than the other team's.
      string team01 = Team.Alpha.ToString();
      Container.Bind<TowerInformation>().WithId( team01 ).
                                       FromComponentInNewPrefab( prefabs.entityInformationAlphaTowerPrefab ).
                                       AsTransient();
      Container.Bind<TroopInformation>().WithId(team01).
                                       FromComponentInNewPrefab(prefabs.entityInformationAlphaTroopPrefab).
                                       AsTransient();
      Container.Bind<BossInformation>().WithId(team01).
                                      FromComponentInNewPrefab(prefabs.entityInformationAlphaBossPrefab).
                                      AsTransient();

      string team02 = Team.Bravo.ToString();
      Container.Bind<TowerInformation>().WithId(team02).
                                       FromComponentInNewPrefab(prefabs.entityInformationBravoTowerPrefab).
                                       AsTransient();
      Container.Bind<TroopInformation>().WithId(team02).
                                       FromComponentInNewPrefab(prefabs.entityInformationBravoTroopPrefab).
                                       AsTransient();
      Container.Bind<BossInformation>().WithId(team02).
                                       FromComponentInNewPrefab(prefabs.entityInformationBravoBossPrefab).
                                       AsTransient();
    }
  }
}
