/*
 * Builds the combat scene container. MainController serves as the single hub for initialize, tick
 * and fixed-tick calls, alongside the physics manager and the query helper. Settings objects come
 * from the inspector, and players, deploy points and the cooltime manager are created from
 * prefabs. If no stage has been registered yet, the stage named in the settings is registered.
 * Execution order is pinned so that QueryHelper runs before MainController.
 */
using System;
using Assets.QuaneRio;
using Assets.Game.Decks.DeployRegion;
using Assets.Game.Main;
using Assets.Game.Misc;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Combat.DeployBoards;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers.Combat
{
  public class CombatInstaller : MonoInstaller
  {
    [SerializeField]
    public Settings settings;

    public override void InstallBindings()
    {
      InstallIncludes();
      InstallSettings();

      InitExecutionOrder();
    }

    private void InstallIncludes()
    {
    }

    private void InstallSettings()
    {
      // Zenject shares one MainController across these AsSingle bindings of the same concrete
      // type. The interface bindings are what put it into the initialize and tick loops.
      Container.Bind<IInitializable>().To<MainController>().AsSingle();
      Container.Bind<ITickable>().To<MainController>().AsSingle();
      Container.Bind<IFixedTickable>().To<MainController>().AsSingle();
      Container.Bind<MainController>().AsSingle();
      // The physics manager follows the same pattern: it is registered for initialization and is
      // also resolvable by its own type.
      Container.Bind<IInitializable>().To<Sphere2D.PhysicsManager>().AsSingle();
      Container.Bind<Sphere2D.PhysicsManager>().AsSingle();

      Container.Bind<IInitializable>().To<QueryHelper>().AsSingle();
      Container.Bind<QueryHelper>().AsSingle();


      // WhenInjectedInto limits this binding to MainController. AsTransient means each such
      // injection instantiates the prefab again.
      Container.Bind<MainControllerHooks>()
        .FromComponentInNewPrefab(settings.MainController.Prefab)
        .AsTransient()
        .WhenInjectedInto<MainController>();

      // The MainController.Settings object set in the inspector is handed to the controller as it
      // is.
      Container.Bind<MainController.Settings>()
        .FromInstance(settings.MainController.Settings)
        .AsSingle();

      Container.Bind<Settings.StageConfig>()
        .FromInstance(settings.Stage)
        .AsSingle();


      // No scope is given, but FromInstance always returns the same inspector object to every
      // requester.
      Container.Bind<ComputerPlayerSettings>()
        .FromInstance(settings.computerPlayerSettings);
      Container.Bind<SingleRangeDeployPoint>()
        .FromComponentInNewPrefab(settings.Prefabs.singleRangeDeployPoint)
        .AsTransient();

      Container.Bind<MultiRangeDeployPoint>()
        .FromComponentInNewPrefab(settings.Prefabs.multiRangeDeployPoint)
        .AsTransient();

      Container.Bind<StandalonePlayer>()
        .FromComponentInNewPrefab(settings.Prefabs.playerAlpha)
        .AsSingle();

      Container.Bind<ComputerPlayer>()
        .FromComponentInNewPrefab(settings.Prefabs.playerBravo)
        .AsSingle();


      // NonLazy instantiates the cooltime manager prefab while the container is being built, even
      // if nothing requests it.
      Container.Bind<CooltimeManager>()
        .FromComponentInNewPrefab(settings.Prefabs.cooltimeManager)
        .AsSingle().NonLazy();
      
      Container.Bind<Shelf>()
        .FromInstance(settings.shelf);

      Container.Bind<GameWorldFacade>()
        .FromInstance(settings.gameWorldFacade);

      // Registration happens only when no stage is registered yet. An earlier registration wins,
      // and the inspector's StageName is then ignored.
      if (LaunchableStageRegistry.IsRegistered() == false)
      {
        string stageName = settings.Stage.StageName;

        // An empty StageName leaves nothing registered.
        if (stageName != string.Empty)
          LaunchableStageRegistry.Register(LaunchableStage.Create(stageName));
      }
    }


    private void InitExecutionOrder()
    {
      // Lower values run earlier in Zenject's initialize and tick passes. QueryHelper (-20)
      // therefore runs before MainController (-10), and both run before objects left at the
      // default order of 0.
      Container.BindExecutionOrder<MainController>(-10);
      Container.BindExecutionOrder<QueryHelper>(-20);
    }



    [Serializable]
    public class Settings
    {
      public StageConfig Stage;
      public MainControllerConfig MainController;
      public PrefabConfig Prefabs;

      public ComputerPlayerSettings computerPlayerSettings;

      public GameWorldFacade gameWorldFacade;
      public Shelf shelf;

      [Serializable]
      public class StageConfig
      {
        public string StageName;
      }

      [Serializable]
      public class MainControllerConfig
      {
        /// <summary>
        /// This prefab must carry a MainControllerHooks component, because it is instantiated with
        /// FromComponentInNewPrefab.
        /// </summary>
        public GameObject Prefab;
        public MainController.Settings Settings;
      }

      [Serializable]
      public class PrefabConfig
      {
        public SingleRangeDeployPoint singleRangeDeployPoint;

        public MultiRangeDeployPoint multiRangeDeployPoint;

        public StandalonePlayer playerAlpha;

        public ComputerPlayer playerBravo;

        public CooltimeManager cooltimeManager;
      }
    }
  }
}
