using Assets.Game.Core;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Tutorials;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Manage;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Buttons;
using Assets.QuaneRio.UI.Devices;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A combat tutorial flow (Mobile_Combat_Tutorial's gear upgrade guides) recording its phase.</summary>
    public class TutorialTests : EngineTest
    {
        [Theory]
        [InlineData("Normal_0101", true)]  // the flow's own stage: the guide runs its popup chain at combat start
        [InlineData("Normal_0102", false)] // another stage: the flow destroys itself and no guide runs
        public void TheGearOpenGuideShowsItsChainAtCombatStartAndRecordsItsPhaseWhenTheChainEnds(string flowStage, bool runs)
        {
            var previous = TutorialConfig.Instance;
            TutorialConfig.Instance = new TutorialConfig();
            try
            {
                InstallDataSheets();
                var scene = CombatScene.Load("w1/Normal_0101", PlayerType.Dummy);
                TutorialScene.CombatInput(scene);
                var flow = TutorialScene.LoadGearUpgrade(flowStage);
                EngineHost.Step(2f);
                scene.FireBackgroundStartEvent();
                Assert.True(scene.RunUntilState(GameStates.Playing, 600)); // Playing.Start sends Combat_ReadyFinish
                EngineHost.Step(0.5f);
                var phases = TutorialDatabase.Instance.Model;
                var ui = UIManager.Instance;
                Assert.False(phases.IsPhaseComplete(PhaseKeys.IntroduceGearUpgrade));
                if (!runs)
                {
                    Assert.True(flow == null);
                    Assert.Equal(0, ui.ModalCount);
                    Assert.Equal(1f, Time.timeScale);
                    return;
                }

                var guide = flow.GetComponentInChildren<Guide_GearOpen>();
                var popup = guide.Chain.CurrentPopup;
                Assert.True(popup.gameObject.activeSelf);
                Assert.Equal(1, ui.ModalCount);
                Assert.Equal(0f, Time.timeScale); // the guide pauses the combat while its popups show
                Assert.False(DeviceBackButton.Instance.ClickEnabled);

                EngineHost.Step(1f);
                Assert.False(phases.IsPhaseComplete(PhaseKeys.IntroduceGearUpgrade)); // not before the chain ends

                popup.MoveNextPopup(); // the chain's last popup
                EngineHost.Step(0.5f);
                Assert.True(guide.Chain.Done);
                Assert.True(phases.IsPhaseComplete(PhaseKeys.IntroduceGearUpgrade));
                Assert.Equal(0, ui.ModalCount);
                Assert.Equal(1f, Time.timeScale);
                Assert.True(DeviceBackButton.Instance.ClickEnabled);
                Assert.DoesNotContain(EngineHost.LoggedExceptions, e => e.StackTrace.Contains("Tutorials"));
            }
            finally
            {
                TutorialConfig.Instance = previous;
            }
        }

        /// <summary>Once the in-combat step is done, Mobile_MainMenu_Tutorial's troop guide walks the player in Manage
        /// through one upgrade of the first troop (its level-up button locked again right after), and when its chain
        /// ends gives the level-up button, the back button and the other pieces' input back.</summary>
        [Fact]
        public void TheManageTroopGuideUpgradesTheTroopOnceThenGivesItsLevelUpButtonBack()
        {
            var previous = TutorialConfig.Instance;
            TutorialConfig.Instance = new TutorialConfig();
            try
            {
                InstallDataSheets();
                MenuScene.Shared();
                MenuManager.DirectAccessState = MenuStateType.Manage; // back from the combat that ended its in-combat step
                var s = MenuFlowScene.Build();
                TutorialDatabase.Instance.Model.AddPhase(PhaseKeys.ManageTroopInCombat);
                var model = PlayerPersistentDatabase.Instance.Model;
                model.MoneyView.Gain(1000);
                var guide = TutorialScene.LoadManageTroop().GetComponentInChildren<Guide_ManageTroop>();
                var chain = guide.Chain;
                Assert.True(EngineHost.RunUntil(() => chain.CurrentPopup == chain.GetPopup(guide.Index_SelectTroopPopup), 600));
                var troop = s.Manage.GetManagePiece(EntityType.TroopBase01);
                var spell = s.Manage.spellPieceGroup.Pieces[0].GetComponent<HoverableButton>();
                Assert.False(spell.enabled); // only the troop piece takes input
                Assert.False(s.Manage.backButton.enabled);

                troop.OnClick();
                Assert.True(EngineHost.RunUntil(() => chain.CurrentPopup == chain.GetPopup(guide.Index_UpgradeTroopPopup), 600));
                var view = Assert.IsType<TroopDetailView>(s.Manage.GetDetailView(EntityType.TroopBase01));
                var levelUp = view.levelUpButton.GetComponent<HoverableButton>();
                Assert.True(view.gameObject.activeSelf && view.levelUpButton.enabled && levelUp.enabled);
                view.levelUpButton.onClick.Invoke();
                Assert.Equal(2, model.GetCardStatus(EntityType.TroopBase01).Level);
                Assert.True(EngineHost.RunUntil(() => chain.CurrentPopup == chain.GetPopup(guide.Index_AfterUpgradePopup), 600));
                Assert.False(view.levelUpButton.enabled || levelUp.enabled); // one upgrade only while the guide talks

                Assert.False(view.closeButton.interactable);
                Assert.True(EngineHost.RunUntil(() => view.closeButton.interactable, 600)); // the chain has ended
                Assert.True(chain.Done && s.Manage.backButton.enabled);
                Assert.True(view.levelUpButton.enabled && levelUp.enabled);
                Assert.True(spell.enabled);
                view.levelUpButton.onClick.Invoke();
                Assert.Equal(3, model.GetCardStatus(EntityType.TroopBase01).Level);
                Assert.Empty(EngineHost.LoggedExceptions);
            }
            finally
            {
                TutorialConfig.Instance = previous;
                MenuManager.DirectAccessState = MenuManager.DefaultDirectAccessState;
            }
        }
    }
}
