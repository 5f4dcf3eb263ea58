using System.Collections.Generic;
using System.Linq;
using Assets.Game.Core;
using Assets.Game.Players;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J12: troops move and fight, through the combat scene's own entities.</summary>
    public class FightTests : EngineTest
    {
        static Actor Place(CombatScene scene, AbstractPlayer player, EntityType type, float x, float z)
        {
            player.PlaceTroopImmediate(type, x, z, 1);
            return scene.World.GetTroops(player.Team).Cast<Actor>().Last(a => a.EntityType == type);
        }

        [Fact]
        public void ATroopsSheetStateMachineDeploysItThenMovesToAnEnemyInRangeAndAttacks()
        {
            var scene = CombatTests.Start(PlayerType.Dummy);
            var rascal = Place(scene, scene.Player, EntityType.TroopBase01, 0f, -1f); // sFSM TroopPlayer
            Place(scene, scene.Computer, EntityType.TroopOpponentMinion01, 0f, 1.5f);

            var states = new List<string>();
            EngineHost.RunUntil(() =>
            {
                var name = rascal.StateMachineHolder.CurrentStateName;
                if (states.Count == 0 || states[states.Count - 1] != name) states.Add(name);
                return states.Contains("State_TroopAttack");
            }, 60 * 10);

            Assert.Equal(new[] { "State_TroopDeploy", "State_MoveToTarget", "State_TroopAttack" }, states.Take(3));
            Assert.Equal(Team.Bravo, rascal.targetEnt.Team);
        }
    }
}
