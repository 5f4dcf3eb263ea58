using Assets.Game.DataSheets;
using Assets.Game.Main;
using Assets.Game.Players;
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
    /// <summary>J13: the results screen after the finish, and its way out of the combat.</summary>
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
            // Shared_DontDestroy's scene replacer, loaded beside the combat scene.
            SceneReplacer replacer = null;
            EngineHost.SceneBuilders["Shared_DontDestroy"] = s =>
            {
                var root = new GameObject("Shared_DontDestroy");
                root.SetActive(false);
                replacer = MenuScene.Child<SceneReplacer>(root, "SceneReplacer");
                SetSerialized(replacer, "settings", new SceneReplaceSettings());
                root.SetActive(true);
            };
            var load = SceneManager.LoadSceneAsync("Shared_DontDestroy", LoadSceneMode.Additive);
            EngineHost.RunUntil(() => load.isDone, 10);
            EngineHost.SceneBuilders.Remove("Shared_DontDestroy");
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
    }
}
