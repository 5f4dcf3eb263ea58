using System.Linq;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.Towers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The combat start builds both teams' towers through TowerFactory at their
    /// SpawnRegionGroup places, the player's with the stats of its upgraded level, the opponent's of the kind the
    /// stage background picks with the stage's tower stats.</summary>
    public class TowerTests : EngineTest
    {
        [Theory]
        [InlineData("w1/Normal_0101", 3, EntityType.TowerOpponent01)] // Basic background
        [InlineData("w1/Normal_0103", 1, EntityType.TowerOpponent02)] // Castle background
        [InlineData("challenge/Challenge_0001", 1, EntityType.TowerOpponent03)] // Volcano background
        public void TheCombatStartBuildsBothTowersAtTheirPlaces(string stage, int towerLevel, EntityType opponentType)
        {
            InstallDataSheets();
            var player = Resources.Load<PlayerOverrideContainer>("Stages/" + stage + "_Player");
            if (player != null) player.GetModel().lvTower = towerLevel;
            var scene = CombatScene.Load(stage, PlayerType.Dummy);
            EngineHost.Step(2f);
            scene.FireBackgroundStartEvent();
            Assert.True(scene.RunUntilState(GameStates.Playing, 600));

            var current = LaunchableStageRegistry.Current;
            Assert.Equal(towerLevel, current.PlayerConfig.towerLevel);
            var alpha = scene.World.KnownCache.TowerMainAlpha;
            Assert.Equal(EntityType.Tower01, alpha.EntityType);
            Assert.Equal(Team.Alpha, alpha.Team);
            Assert.Equal(scene.Alpha.GetTower().position, alpha.transform.position);
            Assert.Equal(TowerUpgradeList.Instance.GetStats(towerLevel).health, alpha.Health.MaxValue);

            var bravo = scene.World.KnownCache.TowerMainBravo;
            Assert.Equal(opponentType, bravo.EntityType);
            Assert.Equal(Team.Bravo, bravo.Team);
            Assert.Equal(scene.Bravo.GetTower().position, bravo.transform.position);
            Assert.Equal(current.Stage.OpponentTowerStats.health, bravo.Health.MaxValue);

            var p = bravo.transform.position; // the camp's state machine attacks a troop in range
            scene.Player.PlaceTroopImmediate(EntityType.TroopBase01, p.x, p.z - 2f, 1);
            var troop = scene.World.GetTroops(Team.Alpha).Cast<Actor>().Last();
            float full = troop.Health.Value;
            Assert.True(EngineHost.RunUntil(() => troop.Health.Value < full, 60 * 10));
            Assert.Same(troop, bravo.targetEnt);
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
