using Assets.Game.Core;
using Assets.Game.Installers;
using Assets.Game.Players;
using Assets.Game.Tutorials;
using Assets.Game.UI.Menus.Manage;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Buttons;
using TMPro;
using UnityEngine.UI;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Root;
using Assets.QuaneRio.UI.Devices;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// MenuManager moving the main menu from the title to the root menu, between the root's panels, into the
    /// manage menu and back; the manage menu's detail views spending money on upgrades, and its spell pieces
    /// swapped from the pointer.
    /// </summary>
    public class MenuFlowTests : EngineTest
    {
        sealed class RecordingDeviceButtons : IDeviceButtonService
        {
            public int NoMoreHistoryLeft;
            public DeviceButtonPolicyType PolicyType { get { return DeviceButtonPolicyType.Null; } }
            public void OnBackLongPress() { }
            public void OnMenu() { }
            public void OnNoMoreHistoryLeft() { NoMoreHistoryLeft++; }
        }

        public override void Dispose()
        {
            DeviceButtonServiceLocator.Provide(null);
            MenuManager.DirectAccessState = MenuManager.DefaultDirectAccessState;
            base.Dispose();
        }

        [Fact]
        public void TitleStartReplacesTitleWithRootThenPanelsSwitchAndBackAtTheBottomGoesToTheDevice()
        {
            InstallDataSheets();
            TutorialConfig.Instance = new TutorialConfig(); // tutorial off: no feature locks
            MenuScene.Shared();
            var device = new RecordingDeviceButtons();
            DeviceButtonServiceLocator.Provide(device);
            MenuManager.DirectAccessState = MenuStateType.Title;
            var s = MenuFlowScene.Build();

            EngineHost.Run(10);
            Assert.Equal(MenuStateType.Title, s.Manager.CurrentState);
            Assert.True(s.Title.gameObject.activeSelf);
            Assert.True(s.StartButton.gameObject.activeSelf); // no background intro: shown at once
            Assert.False(s.Root.gameObject.activeSelf);

            s.StartButton.onClick();
            CombatInputScene.Hold(true); // the submit press that clicked start, seen by the title while it exits
            CombatInputScene.Hold(false);
            Assert.False(s.StartButton.gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => s.StageSelect.PanelGroup.SelectedType == RootMenuButtonType.PlayGame
                                                  && s.Root.GetButton(RootMenuButtonType.Credit).Button.enabled, 600));
            Assert.Equal(MenuStateType.Root, s.Manager.CurrentState);
            Assert.Equal(1, s.Manager.StackCount); // replaced, not pushed
            Assert.False(s.Title.gameObject.activeSelf); // hidden after its logo's hide animation
            Assert.True(s.Root.gameObject.activeSelf);
            Assert.True(s.StageSelect.gameObject.activeSelf); // the root opens stage select by itself
            Assert.False(s.Root.GetButton(RootMenuButtonType.PlayGame).Button.enabled);
            Assert.False(s.DevButton.gameObject.activeSelf); // a release build hides the developer menu's button

            EngineHost.Run(30); // clicks are ignored until the stage select panel has finished opening
            s.Root.GetButton(RootMenuButtonType.Credit).Button.onClick();
            Assert.True(EngineHost.RunUntil(() => !s.StageSelect.gameObject.activeSelf
                                                  && s.Credit.PanelGroup.SelectedType == RootMenuButtonType.Credit, 600));
            Assert.True(s.Credit.gameObject.activeSelf);
            Assert.False(s.Root.GetButton(RootMenuButtonType.Credit).Button.enabled);
            Assert.True(s.Root.GetButton(RootMenuButtonType.PlayGame).Button.enabled);

            // back (UIManager asks the topmost modaless first): the credit panel closes, then the root has no history
            Assert.True(s.Credit.OnBackButtonPressed());
            Assert.True(EngineHost.RunUntil(() => !s.Credit.gameObject.activeSelf, 600));
            Assert.Equal(0, device.NoMoreHistoryLeft);
            Assert.True(s.Root.OnBackButtonPressed());
            EngineHost.Frame();
            Assert.Equal(1, device.NoMoreHistoryLeft);
            Assert.Equal(MenuStateType.Root, s.Manager.CurrentState);
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        /// <summary>The root's manage button enters Manage once its delayed construction has built a detail view
        /// and a piece per type; clicking an unlocked troop's piece opens its TroopDetailView, whose level-up button
        /// upgrades it for money; the tower's piece opens TowerDetailView, which levels it up for money and down for a
        /// refund; a locked troop's piece opens the unlock view with the stars it needs; back closes the detail, then pops
        /// Manage so Root is entered again.</summary>
        [Fact]
        public void ManageButtonEntersManageWhereATroopUpgradesForMoneyAndBackReturnsToRoot()
        {
            InstallDataSheets();
            TutorialConfig.Instance = new TutorialConfig(); // tutorial off: Manage is not feature-locked
            MenuScene.Shared();
            MenuManager.DirectAccessState = MenuStateType.Root;
            var s = MenuFlowScene.Build();
            var model = PlayerPersistentDatabase.Instance.Model; // a new player's, as the scene initializer loaded it
            var troop = EntityTypeExtensions.PlayerTroopUnitTypes[0];
            Assert.Equal(1, model.GetCardStatus(troop).Level);
            model.MoneyView.Gain(1000);
            int money = model.Money;
            EngineHost.Run(10);
            Assert.Empty(EngineHost.LoggedExceptions);
            Assert.True(EngineHost.RunUntil(() => s.StageSelect.PanelGroup.SelectedType == RootMenuButtonType.PlayGame, 600));
            EngineHost.Run(30);

            s.Root.GetButton(RootMenuButtonType.Manage).Button.onClick();
            var moneyText = s.Manage.CurrentMoney.GetComponentInChildren<TMP_Text>(true);
            Assert.True(EngineHost.RunUntil(() => moneyText.text == money.ToString(), 600)); // entered: displays filled
            Assert.Equal(MenuStateType.Manage, s.Manager.CurrentState);
            Assert.Equal(2, s.Manager.StackCount);
            Assert.True(s.Manage.gameObject.activeSelf);
            Assert.False(s.StageSelect.gameObject.activeSelf); // the open panel hid on the way out
            Assert.Same(s.Manage.troopPieceGroup.GetPiece(troop), s.Manage.GetManagePiece(troop));

            s.Manage.GetManagePiece(troop).OnClick();
            var view = Assert.IsType<TroopDetailView>(s.Manage.GetDetailView(troop));
            Assert.True(view.gameObject.activeSelf);
            int cost = model.CreateUpgradeFacade(troop).UpgradeCost;
            Assert.True(cost > 0 && view.levelUpButton.interactable);
            Assert.Equal(cost.ToString(), view.levelUpButton.GetComponentInChildren<TMP_Text>().text);
            view.levelUpButton.onClick.Invoke();
            Assert.Equal(2, model.GetCardStatus(troop).Level);
            Assert.Equal(money - cost, model.Money);
            Assert.Equal((money - cost).ToString(), moneyText.text);

            Assert.True(view.OnBackButtonPressed()); // the detail panel is the topmost modaless
            Assert.False(view.gameObject.activeSelf);

            s.Manage.GetManagePiece(EntityType.Tower01).OnClick(); // the tower: level from the saved tower status
            var towerView = Assert.IsType<TowerDetailView>(s.Manage.GetDetailView(EntityType.Tower01));
            Assert.True(towerView.gameObject.activeSelf);
            int towerCost = Assets.Game.DataSheets.TowerUpgradeList.Instance.GetUpgradeCost(1).cost;
            towerView.levelUpButton.onClick.Invoke();
            Assert.Equal(2, model.Tower.Level);
            Assert.Equal(money - cost - towerCost, model.Money);
            towerView.levelDownButton.onClick.Invoke();
            Assert.Equal(1, model.Tower.Level);
            Assert.Equal(money - cost, model.Money);
            Assert.True(towerView.OnBackButtonPressed());

            s.Manage.GetManagePiece(EntityType.TroopBase04).OnClick(); // locked: the unlock view shows the stars it needs
            var unlockView = EngineTestAccess.Get<UnlockDetailView>(s.Manage, "unlockDetailView");
            Assert.True(unlockView.gameObject.activeSelf);
            Assert.Equal("3", unlockView.transform.FindDeepChild("UnlockStarNum").GetComponent<TMP_Text>().text);
            Assert.True(unlockView.OnBackButtonPressed());
            s.Manage.OnBackButtonPressed();
            Assert.True(EngineHost.RunUntil(() => s.StageSelect.PanelGroup.SelectedType == RootMenuButtonType.PlayGame, 600));
            Assert.Equal(MenuStateType.Root, s.Manager.CurrentState);
            Assert.Equal(1, s.Manager.StackCount);
            Assert.False(s.Manage.gameObject.activeSelf);
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        /// <summary>From the pointer: in Manage, a spell piece held past HoldTime is taken by the crane, and dragged
        /// onto another unlocked one swaps the two (PlayerSpellFacade.Swap, MainMenu_Manage_SpellPieceSwapped); the new
        /// order is what the database saves.</summary>
        [Fact]
        public void DraggingASpellPieceOntoAnotherSwapsThemAndTheOrderIsSaved()
        {
            InstallDataSheets();
            TutorialConfig.Instance = new TutorialConfig(); // tutorial off: Manage is not feature-locked
            MenuScene.Shared();
            CombatInputScene.LoadPointer();
            MenuManager.DirectAccessState = MenuStateType.Root;
            var s = MenuFlowScene.Build();
            var model = PlayerPersistentDatabase.Instance.Model;
            EntityType first = model.SpellCards[0].Type, second = model.SpellCards[1].Type;
            model.GetCardStatus(first).Level = model.GetCardStatus(second).Level = 1;
            bool swapped = false;
            Assets.Game.Main.SystemEventDispatcher.Instance.OnSystemEvent += e => swapped |= e.evt == Assets.Game.Main.SystemEventType.MainMenu_Manage_SpellPieceSwapped;
            EngineHost.Run(10);
            Assert.True(EngineHost.RunUntil(() => s.StageSelect.PanelGroup.SelectedType == RootMenuButtonType.PlayGame, 600));
            EngineHost.Run(30);
            s.Root.GetButton(RootMenuButtonType.Manage).Button.onClick();
            Assert.True(EngineHost.RunUntil(() => s.Manager.CurrentState == MenuStateType.Manage, 600));
            EngineHost.Step(1f);
            var a = s.Manage.spellPieceGroup.GetPiece(first);

            CombatInputScene.Aim(a.transform.position);
            CombatInputScene.Hold(true);
            EngineHost.Step(s.Manage.HoldTime + 0.1f);
            CombatInputScene.Aim(s.Manage.spellPieceGroup.GetPiece(second).transform.position);
            CombatInputScene.Hold(false);

            Assert.True(swapped);
            Assert.Equal(new[] { second, first }, new[] { model.SpellCards[0].Type, model.SpellCards[1].Type });
            EngineHost.SetApplicationPaused(true); // the player's database facade saves
            PlayerPersistentDatabase.Instance.Load();
            Assert.Equal(second, PlayerPersistentDatabase.Instance.Model.SpellCards[0].Type);
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        /// <summary>The Pick spell's detail view (resolved from MainMenuInstaller's prefab as ManageMenuView does)
        /// upgrades it for money and refunds on level down; the manage view's money display follows.</summary>
        [Fact]
        public void SpellDetailViewUpgradesForMoneyAndRefundsOnLevelDown()
        {
            InstallDataSheets();
            var ui = MenuScene.Shared();
            MenuScene.LoadDatabases(); // as the menu scene's initializer does
            var model = PlayerPersistentDatabase.Instance.Model;
            var pick = NameEntityTypeTable.Instance["Pick"];
            model.GetCardStatus(pick).Level = 1; // unlocked in an earlier session
            model.MoneyView.Gain(1000);

            var scene = new GameObject("MainMenu");
            scene.SetActive(false);
            scene.AddComponent<Assets.Game.Main.SystemEventDispatcher>();
            var installer = scene.AddComponent<MainMenuInstaller>();
            installer.manageMenuViewSettings = new ManageMenuViewSettings();
            installer.spellDetailViewPickPrefab = ManageScene.DetailPrefab<SpellDetailView_Pick>("Manage_Detail_Spell_Pick");
            var ctx = scene.AddComponent<Zenject.SceneContext>();
            ctx.Installers.Add(installer);
            Zenject.SceneContext.ParentContainer = new Zenject.DiContainer();
            Zenject.SceneContext.ParentContainer.Bind<Assets.Game.Sounds.UIClipAssets>().FromInstance(new Assets.Game.Sounds.UIClipAssets());
            scene.SetActive(true);
            Zenject.SceneContext.ParentContainer = null;

            var manage = ManageParent(); // the parent's money display and piece groups, built empty
            var view = ctx.Container.Resolve<SpellDetailView_Pick>();
            view.SetUIManager(ui);
            view.Initialize(manage, pick);
            EngineHost.Frame();
            int cost = model.CreateUpgradeFacade(pick).UpgradeCost;
            Assert.True(cost > 0);

            view.levelUpButton.onClick.Invoke();
            Assert.Equal(2, model.GetCardStatus(pick).Level);
            Assert.Equal(1000 - cost, model.Money);
            Assert.Equal((1000 - cost).ToString(), manage.CurrentMoney.GetComponentInChildren<TMP_Text>(true).text);

            view.levelDownButton.onClick.Invoke();
            Assert.Equal(1, model.GetCardStatus(pick).Level);
            Assert.Equal(1000, model.Money);
            Assert.Equal("1000", manage.CurrentMoney.GetComponentInChildren<TMP_Text>(true).text);
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        static ManageMenuView ManageParent()
        {
            var go = new GameObject("ManageMenuView");
            go.SetActive(false);
            var manage = go.AddComponent<ManageMenuView>();
            manage.CurrentMoney = MenuScene.Child<TextMeshPro>(go, "CurrentMoney").gameObject;
            manage.CurrentGear = MenuScene.Child<TextMeshPro>(go, "CurrentGear").gameObject;
            manage.towerPieceGroup = Group(go, EntityCategory.Tower);
            manage.troopPieceGroup = Group(go, EntityCategory.Troop);
            manage.spellPieceGroup = Group(go, EntityCategory.Spell);
            return manage;
        }

        static PieceGroup Group(GameObject parent, EntityCategory category)
        {
            var group = MenuScene.Child<PieceGroup>(parent, category + "Pieces");
            group.category = category;
            group.prefabs = new ManagePiece[0];
            var init = group.BeginInitialize();
            while (init.MoveNext()) { }
            return group;
        }
    }
}
