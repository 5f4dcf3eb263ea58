using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Tutorials;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Devices;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J20: a combat tutorial flow (Mobile_Combat_Tutorial's gear upgrade guides) recording its phase.</summary>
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
    }
}
