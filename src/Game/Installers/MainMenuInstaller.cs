/*
 * Sets up the main menu's view factories. The manage menu settings are bound as given. Each detail
 * view and stage list view is bound to a prefab, so every resolve instantiates a new copy and
 * returns the component of the requested type. Each spell detail view has its own concrete type
 * and prefab, so consumers ask for the specific type.
 */
using UnityEngine;
using Zenject;

using Assets.QuaneRio;
using Assets.Game.Core;
using Assets.Game.UI.Menus.StageSelect;
using Assets.Game.UI.Menus.Manage;

namespace Assets.Game.Installers {
  internal class MainMenuInstaller : MonoInstaller {
    public ManageMenuViewSettings manageMenuViewSettings;
    public UnlockDetailView unlockDetailViewPrefab;
    public TowerDetailView towerDetailViewPrefab;
    public TroopDetailView troopDetailViewPrefab;
    public SpellDetailView_AreaAttack spellDetailViewAreaAttackPrefab;
    public SpellDetailView_Food spellDetailViewFoodPrefab;
    public SpellDetailView_Heal spellDetailViewHealPrefab;
    public SpellDetailView_Pick spellDetailViewPickPrefab;
    public SpellDetailView_Rage spellDetailViewRagePrefab;

    public StageListViewHandler stageListPrefab;
    public StageListView stageListComingSoonPrefab;

    public override void InstallBindings() {

      // FromInstance hands out this same settings object on every resolve; nothing is
      // instantiated.
      Container.Bind<ManageMenuViewSettings>().FromInstance( manageMenuViewSettings );
      // A prefab without a component of the bound type cannot satisfy its binding.
      Container.Bind<UnlockDetailView>().FromComponentInNewPrefab( unlockDetailViewPrefab ).
                                         AsTransient();
      Container.Bind<TowerDetailView>().FromComponentInNewPrefab( towerDetailViewPrefab ).
                                        AsTransient();
      Container.Bind<TroopDetailView>().FromComponentInNewPrefab( troopDetailViewPrefab ). 
                                        AsTransient();
      Container.Bind<SpellDetailView_AreaAttack>().FromComponentInNewPrefab( spellDetailViewAreaAttackPrefab ).
                                                   AsTransient();
      Container.Bind<SpellDetailView_Food>().FromComponentInNewPrefab( spellDetailViewFoodPrefab ).
                                             AsTransient();
      Container.Bind<SpellDetailView_Heal>().FromComponentInNewPrefab( spellDetailViewHealPrefab ).
                                             AsTransient();
      Container.Bind<SpellDetailView_Pick>().FromComponentInNewPrefab( spellDetailViewPickPrefab ).
                                             AsTransient();
      Container.Bind<SpellDetailView_Rage>().FromComponentInNewPrefab( spellDetailViewRagePrefab ).
                                             AsTransient();

      Container.Bind<StageListViewHandler>().FromComponentInNewPrefab( stageListPrefab ).AsTransient();
      // A plain StageListView request yields the coming-soon prefab, which is separate from the
      // StageListViewHandler prefab above.
      Container.Bind<StageListView>().FromComponentInNewPrefab( stageListComingSoonPrefab ).AsTransient();
    }
  }
}
