using System.Linq;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using Assets.Game.UI.Combat.Panels;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Scenes;
using Assets.QuaneRio.M17N;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The results screen after the finish, and its way out of the combat.</summary>
    public class FinishTests : EngineTest
    {
        readonly TutorialConfig previousConfig = TutorialConfig.Instance;

        public override void Dispose()
        {
            TutorialConfig.Instance = previousConfig;
            base.Dispose();
        }

        [Fact]
        public void ALostCombatShowsTheStageHintAndTheMapButtonGoesBackToTheRootMenu()
        {
            var scene = CombatTests.Start(PlayerType.Dummy);
            var replacer = CombatScene.LoadSharedReplacer();
            TutorialConfig.Instance = new TutorialConfig(); // the project context's (tutorial inactive)
            var ui = CombatUIManager.Instance;
            var lose = (CombatLoseView)ui.Views[(int)CombatUIStateType.Finish_Lose];

            // past the manage tutorial (else stage 1-1's lose screen only lets the manage button be pressed)
            TutorialDatabase.Instance.Model.AddPhase(PhaseKeys.ManageTroopInCombat);

            scene.World.KnownCache.TowerMainAlpha.Health.Value = 0;
            Assert.True(scene.RunUntilState(GameStates.GameFinish, 10));
            Assert.True(EngineHost.RunUntil(() => ui.CurrentState == CombatUIStateType.Finish_Lose
                && lose.retryButton.gameObject.activeInHierarchy && lose.retryButton.enabled, 60 * 10));
            Assert.True(lose.goToWorldMapButton.enabled);
            // the stage's own hint from the sheet (not a general fallback hint)
            Assert.Equal(StageHintTable.Instance.Get("Normal_0101")[LanguageSelector.Current], lose.infoText.text);
            Assert.NotEmpty(lose.infoText.text);

            Assert.Empty(EngineHost.LoggedExceptions);

            lose.goToWorldMapButton.onClick.Invoke();
            Assert.False(lose.retryButton.enabled);
            Assert.True(EngineHost.RunUntil(() => !replacer.IsCompleted, 60 * 5)); // the result panel closes, then the transit starts
            Assert.Equal(MenuStateType.Root, MenuManager.DirectAccessState);
        }

        /// <summary>On the first defeat after the troop guide, three unlocked spells start the spell guide: only the
        /// manage button can be pressed and the result screen tells the guide it is done.</summary>
        [Fact]
        public void AFirstDefeatWithThreeSpellsUnlockedLeavesOnlyTheManageButtonForTheSpellGuide()
        {
            var scene = CombatTests.Start(PlayerType.Dummy);
            TutorialConfig.Instance = new TutorialConfig();
            TutorialDatabase.Instance.Model.AddPhase(PhaseKeys.ManageTroopInCombat);
            foreach (var card in PlayerPersistentDatabase.Instance.Model.SpellCards.Take(3))
                card.Level = 1;
            var ui = CombatUIManager.Instance;
            var lose = (CombatLoseView)ui.Views[(int)CombatUIStateType.Finish_Lose];
            bool guideTold = false;
            SystemEventDispatcher.Instance.OnSystemEvent += e => guideTold |= e.evt == SystemEventType.Combat_ResultAnimDone;

            scene.World.KnownCache.TowerMainAlpha.Health.Value = 0;
            Assert.True(scene.RunUntilState(GameStates.GameFinish, 10));
            Assert.True(EngineHost.RunUntil(() => guideTold, 60 * 10));
            Assert.True(lose.goToManageButton.enabled);
            Assert.False(lose.goToWorldMapButton.enabled);
            Assert.False(lose.retryButton.enabled);
        }

        [Fact]
        public void AWonCombatShowsTheStarsAndNextUnlockAndTheNextButtonStartsTheNextStage()
        {
            var scene = CombatTests.Start(PlayerType.Dummy, "w1/Normal_0102");
            var replacer = CombatScene.LoadSharedReplacer();
            TutorialConfig.Instance = new TutorialConfig();
            TutorialDatabase.Instance.Model.AddPhase(PhaseKeys.ManageTroopInCombat);
            var ui = CombatUIManager.Instance;
            var win = (CombatWinView)ui.Views[(int)CombatUIStateType.Finish_Win];

            scene.World.KnownCache.TowerMainBravo.Health.Value = 0;
            Assert.True(scene.RunUntilState(GameStates.GameFinish, 10));
            Assert.True(EngineHost.RunUntil(() => ui.CurrentState == CombatUIStateType.Finish_Win
                && win.goToNextStageButton.gameObject.activeInHierarchy && win.goToNextStageButton.enabled, 60 * 20));

            Assert.Equal("Stage 2", win.stageNumText.text); // the sheet's word and the stage's number
            Assert.Equal("Congratulations!", win.transform.FindDeepChild("HeaderText_Congratulations").GetComponent<TMPro.TMP_Text>().text);

            // won quickly with an unhurt tower: all three stars, each description turned gold
            var gold = new[] { win.star1_desc_gold, win.star2_desc_gold, win.star3_desc_gold };
            for (int i = 0; i < 3; i++)
            {
                Assert.True(win.stars[i].activeSelf);
                Assert.Same(gold[i], win.stars_desc[i].GetComponent<UnityEngine.UI.Image>().sprite);
            }
            // The sheet's nearest unlock from 0 stars is TroopBase04 at 3: shown as the next unlock, then
            // reached by the three new stars, so it is unlocked and shown on the new-card panel.
            Assert.Equal(new[] { EntityType.TroopBase04 }, Cards(win, "Images_small"));
            Assert.StartsWith("<size=150%>3<", win.transform.FindDeepChild("NextUnlockText").GetComponent<TMPro.TMP_Text>().text);
            Assert.Equal(new[] { EntityType.TroopBase04 }, Cards(win, "Images"));
            Assert.True(PlayerPersistentDatabase.Instance.Model.CreateTroopUnlockFacade(EntityType.TroopBase04).IsUnlocked);
            Assert.Empty(EngineHost.LoggedExceptions);

            win.goToNextStageButton.onClick.Invoke();
            Assert.True(EngineHost.RunUntil(() => !replacer.IsCompleted, 60 * 5));
            Assert.True(EngineHost.RunUntil(() => LaunchableStageRegistry.Current.StageKey != StageKey.FromName("w1/Normal_0102"), 60 * 5));
            Assert.Equal(StageKey.FromWorldStageNum(1, 3), LaunchableStageRegistry.Current.StageKey);
        }

        static EntityType[] Cards(CombatWinView win, string group)
        {
            return win.transform.FindDeepChild(group).GetComponentsInChildren<EntityTypeHolder>().Select(h => h.Type).ToArray();
        }
    }
}
