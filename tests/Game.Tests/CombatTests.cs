using Assets.Game.Main;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CombatTests : EngineTest
    {
        [Fact]
        public void Smoke()
        {
            InstallDataSheets();
            var scene = CombatScene.Load("w1/Normal_0101");
            EngineHost.Step(2f);
            scene.FireBackgroundStartEvent();
            Assert.True(scene.RunUntilState(GameStates.Playing, 600));
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
