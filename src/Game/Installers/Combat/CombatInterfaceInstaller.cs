/*
 * Binds the combat ready, win and lose views and the in-game menu view from prefabs. AsTransient
 * means every resolve instantiates a fresh view from its prefab.
 */
using Assets.Game.UI.Combat.Panels;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers.Combat
{
  internal class CombatInterfaceInstaller : MonoInstaller
  {
    public CombatReadyView readyViewPrefab;
    public CombatWinView winViewPrefab;
    public CombatLoseView loseViewPrefab;

    public InGameMenuView ingameMenuViewPrefab;
    
    public override void InstallBindings()
    {
      // Each prefab field must carry the component of the matching view type. That component is
      // looked up on the new instance.
      Container.Bind<CombatReadyView>()
        .FromComponentInNewPrefab(readyViewPrefab)
        .AsTransient();

      Container.Bind<CombatWinView>()
        .FromComponentInNewPrefab(winViewPrefab)
        .AsTransient();

      Container.Bind<CombatLoseView>()
        .FromComponentInNewPrefab(loseViewPrefab)
        .AsTransient();

      Container.Bind<InGameMenuView>()
        .FromComponentInNewPrefab(ingameMenuViewPrefab)
        .AsTransient();
    }
  }
}
