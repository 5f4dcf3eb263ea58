/*
 * Binds each developer menu view to a single component created from its prefab. Every request for
 * a given view type within this container returns that same instance.
 */
using Assets.Game.UI.Menus.Extra;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
  internal class DevMenuInstaller : MonoInstaller
  {
    /// <summary>
    /// Each prefab field must hold the matching view component, because the component is looked up
    /// on the object instantiated from that prefab.
    /// </summary>
    public DevRootMenuView devRootMenuViewPrefab;

    public CheatMenuView cheatMenuViewPrefab;

    public TestStageSelectView testStageSelectViewPrefab;

    public CrashlyticsMenuView crashlyticsMenuViewPrefab;

    public VRConfigMenuView vrconfigMenuViewPrefab;

    public TutorialMenuView tutorialMenuViewPrefab;

    public override void InstallBindings()
    {
      // The prefab is instantiated lazily, on the first resolve, rather than while the installer
      // runs.
      Container.Bind<DevRootMenuView>()
        .FromComponentInNewPrefab(devRootMenuViewPrefab)
        .AsSingle();

      Container.Bind<CheatMenuView>()
        .FromComponentInNewPrefab(cheatMenuViewPrefab)
        .AsSingle();

      Container.Bind<TestStageSelectView>()
        .FromComponentInNewPrefab(testStageSelectViewPrefab)
        .AsSingle();

      Container.Bind<CrashlyticsMenuView>()
        .FromComponentInNewPrefab(crashlyticsMenuViewPrefab)
        .AsSingle();

      Container.Bind<VRConfigMenuView>()
        .FromComponentInNewPrefab(vrconfigMenuViewPrefab)
        .AsSingle();

      Container.Bind<TutorialMenuView>()
        .FromComponentInNewPrefab(tutorialMenuViewPrefab)
        .AsSingle();
    }
  }
}
