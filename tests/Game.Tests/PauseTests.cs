using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.UI.Combat.Panels;
using Assets.QuaneRio.Heartbeat;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The pause menu in combat, opened and closed by the device button through UIManager (GamePauser stops and restarts time).</summary>
    public class PauseTests : EngineTest
    {
        [Fact]
        public void TheBackButtonPausesTheCombatUnderTheMenuAndPressedAgainResumesIt()
        {
            var scene = CombatTests.Start(PlayerType.Dummy);
            TutorialScene.Crane();
            TutorialScene.CombatInput(scene);
            var ui = CombatUIManager.Instance;
            var menu = (InGameMenuView)ui.Views[(int)CombatUIStateType.Menu];
            var timer = scene.Main.Timer;
            EngineHost.RunUntil(() => ui.CurrentState == CombatUIStateType.Combat, 60);
            EngineHost.Step(1f);
            Assert.True(timer.Running);
            EngineHost.LoggedExceptions.Clear(); // the combat scene's placeholder parts complain while it loads

            // no pause button attached: the back button pauses (UIManager → MainController → MainState_Playing)
            TutorialScene.PressBack();
            EngineHost.Frame();
            Assert.Equal(CombatUIStateType.Menu, ui.CurrentState);
            Assert.True(menu.gameObject.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(timer.Running);
            var paused = timer.Elapsed;
            EngineHost.Step(1f);
            Assert.Equal(paused, timer.Elapsed);
            Assert.Equal(GameStates.Playing, scene.Main.settings.State);
            GamePauser.Instance.Pause(); // a second pause source on top, as a guide that requires a pause does

            // pressed again: the menu closes back to the combat view, time runs again
            TutorialScene.PressBack();
            EngineHost.Frame();
            Assert.Equal(CombatUIStateType.Combat, ui.CurrentState);
            Assert.False(menu.gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(timer.Running);
            EngineHost.Step(1f);
            Assert.True(timer.Elapsed > paused + 0.9f);
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
