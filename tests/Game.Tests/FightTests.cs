/*
 * Drives whole combat scenes frame by frame through EngineHost and watches troops, towers and
 * projectiles from outside: state machine names, health values, projectile actors in flight and
 * steering state. Scenes come from CombatTests.Start or SpellScene.Load, and Place is the shared
 * way to put one troop on the field for a player. RunUntil runs frames until its condition holds
 * or the frame limit passes, at 60 frames a second, and returns whether the condition was met.
 * Most tests end by checking that no exception was logged.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Game.AI.Steering;
using Assets.Game.Core;
using Assets.Game.Players;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Troops move and fight, towers attack, through the combat scene's own entities.</summary>
    public class FightTests : EngineTest
    {
        /// <summary>
        /// Places a level-1 troop at (x, z) at once and returns the last actor of that type in the
        /// team's troop list, which the tests take as the one just placed.
        /// </summary>
        static Actor Place(CombatScene scene, AbstractPlayer player, EntityType type, float x, float z)
        {
            player.PlaceTroopImmediate(type, x, z, 1);
            return scene.World.GetTroops(player.Team).Cast<Actor>().Last(a => a.EntityType == type);
        }

        [Fact]
        public void ATroopsSheetStateMachineDeploysItMovesToAnEnemyInRangeAndAttacksItUntilItDies()
        {
            var scene = CombatTests.Start(PlayerType.Dummy);
            var rascal = Place(scene, scene.Player, EntityType.TroopBase01, 0f, -1f); // sFSM TroopPlayer
            var minion = Place(scene, scene.Computer, EntityType.TroopOpponentMinion01, 0f, 1.5f);
            // The expected health lost per strike, from the same damage formula the game applies.
            int hit = DamageCalculator.Calc(rascal.Damage, minion.Defense);

            var states = new List<string>();
            var drops = new List<float>();
            float hp = minion.Health.Value;
            // Gives the fight up to 20 seconds (1200 frames).
            Assert.True(EngineHost.RunUntil(() =>
            {
                var name = rascal.StateMachineHolder.CurrentStateName;
                // A state name is recorded only when it differs from the previous one, so the list
                // holds the sequence of transitions.
                if (states.Count == 0 || states[states.Count - 1] != name) states.Add(name);
                // Each change in health is stored as one drop.
                if (minion.Health.Value != hp) { drops.Add(hp - minion.Health.Value); hp = minion.Health.Value; }
                return !scene.World.GetTroops(Team.Bravo).Contains(minion);
            }, 60 * 20), string.Join(",", states) + " hp " + hp);

            Assert.Equal(new[] { "State_TroopDeploy", "State_MoveToTarget", "State_TroopAttack" }, states.Take(3));
            Assert.Equal(0f, hp);
            Assert.True(drops.Count > 1);
            // Every drop but the last equals one full hit; the last can be smaller when less
            // health remained.
            Assert.All(drops.Take(drops.Count - 1), d => Assert.Equal(hit, d));
        }

        [Fact]
        public void ATowerWaitsForATargetThenKillsTheNearestEnemyWithItsTwoTurretsInTurn()
        {
            var scene = CombatTests.Start(PlayerType.Dummy);
            var tower = scene.World.KnownCache.TowerMainAlpha;
            Assert.Equal("State_TowerWaitUntilFindTarget", tower.StateMachineHolder.CurrentStateName);

            // Two minions at different places, of which the tower must choose the one at (0, -2).
            var far = Place(scene, scene.Computer, EntityType.TroopOpponentMinion01, 2.5f, -1f);
            var near = Place(scene, scene.Computer, EntityType.TroopOpponentMinion01, 0f, -2f);
            Assert.True(EngineHost.RunUntil(() => tower.StateMachineHolder.CurrentStateName == "State_TowerAttack_Commander", 60 * 10));
            Assert.Same(near, tower.targetEnt);

            // the main turret's and the sub turret's projectiles in turn, newly in flight, until the minion dies
            var fired = new List<EntityType>();
            var flying = new HashSet<Actor>();
            // Allows up to 40 seconds for the near minion to die.
            Assert.True(EngineHost.RunUntil(() =>
            {
                // Each frame collects every active actor of a tower projectile type.
                var now = Object.FindObjectsOfType<Actor>().Where(a => EntityTypeExtensions.TowerPlayerProjectileTypeSet.Contains(a.EntityType)).ToList();
                // Only projectiles absent from the previous frame count as newly fired, so one
                // that stays in flight for many frames is counted once.
                fired.AddRange(now.Where(a => !flying.Contains(a)).Select(a => a.EntityType));
                flying = new HashSet<Actor>(now);
                return !scene.World.GetTroops(Team.Bravo).Contains(near);
            }, 60 * 40), string.Join(",", fired));
            var names = NameEntityTypeTable.Instance;
            Assert.Equal(new[] { names["TowerPlayerCannon"], names["TowerPlayerMissile"], names["TowerPlayerCannon"] }, fired.Take(3));

            // a minion that leaves the world while a missile flies at it: the missile still lands and goes back to its pool
            var gone = Place(scene, scene.Computer, EntityType.TroopOpponentMinion01, 0f, -2f);
            Actor missile = null;
            // Waits for a missile aimed at the new minion that is in its move state.
            Assert.True(EngineHost.RunUntil(() => (missile = Object.FindObjectsOfType<Actor>().FirstOrDefault(a => a.EntityType == names["TowerPlayerMissile"]
                && a.targetEnt == gone && a.StateMachineHolder.CurrentStateName == "State_ProjectileMove")) != null, 60 * 20));
            scene.World.Remove(gone);
            // Two seconds after the target is removed mid-flight, the missile must be inactive.
            EngineHost.Step(2f);
            Assert.False(missile.gameObject.activeInHierarchy);
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        [Fact]
        public void ARagedMinionKilledByMeteorsComesBackFromThePoolAtItsSheetSpeed()
        {
            InstallDataSheets();
            var scene = SpellScene.Load();
            var minion = scene.Troop(Team.Bravo, 0f, 0f);
            // Waits for the deploy to end, so that the speed read is the walking speed.
            Assert.True(EngineHost.RunUntil(() => minion.StateMachineHolder.CurrentStateName != "State_TroopDeploy", 60 * 5));
            int speed = minion.SpeedScaled;
            // Spell05 is cast by the minion's own team.
            scene.Cast(EntityType.Spell05, Team.Bravo, 0f, 0f); // rage
            Assert.True(EngineHost.RunUntil(() => minion.Rage.Activated, 60 * 5));
            Assert.True(minion.SpeedScaled > speed);

            // two meteors: the second kills it while raged, and knocks the body back
            for (int i = 0; i < 2; i++)
            {
                float hp = minion.Health.Value;
                // Spell01 is the Fireball (meteor) spell, cast by the other team at the minion's
                // position.
                scene.Cast(EntityType.Spell01, Team.Alpha, minion.transform.position.x, minion.transform.position.z);
                Assert.True(EngineHost.RunUntil(() => minion.Health.Value < hp, 60 * 5));
            }
            Assert.True(EngineHost.RunUntil(() => !scene.World.GetTroops(Team.Bravo).Contains(minion), 60 * 10));
            // Waits until no spell is left in the world before spawning again.
            Assert.True(EngineHost.RunUntil(() => scene.World.GetSpellCount() == 0, 60 * 30));

            var again = scene.Troop(Team.Bravo, 0f, 2f);
            // The same object comes back, so it is reused from the pool, and its speed is the
            // sheet value again rather than the raged one.
            Assert.Same(minion, again);
            Assert.Equal(speed, again.SpeedScaled);
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        [Fact]
        public void MovingToATargetSeeksItThroughTheSteeringBehaviours()
        {
            var scene = CombatTests.Start(PlayerType.Dummy);
            var tower = scene.World.KnownCache.TowerMainBravo;
            var rascal = Place(scene, scene.Player, EntityType.TroopBase01, 0f, 1f);
            // Waits until the troop targets the enemy main tower and is in the move state.
            Assert.True(EngineHost.RunUntil(() => rascal.targetEnt == tower && rascal.StateMachineHolder.CurrentStateName == "State_MoveToTarget", 60 * 5));
            Assert.True(rascal.Steering.IsActivated(BehaviourType.Seek));
            Assert.Equal(tower.transform.position, rascal.Steering.TargetPosition);

            float before = Vector3.Distance(rascal.transform.position, tower.transform.position);
            EngineHost.Step(0.5f);
            // In half a second it must get more than 0.2 closer, with its velocity pointing toward
            // the tower.
            Assert.True(Vector3.Distance(rascal.transform.position, tower.transform.position) < before - 0.2f);
            Assert.True(Vector3.Dot(rascal.PhysicsComponent.velocity, tower.transform.position - rascal.transform.position) > 0f);

            // with no enemy main tower known (the standalone developer world registers none), its next think finds
            // no enemy and it walks on
            scene.World.KnownCache.UnRegister(tower);
            // A single state update of 0.1 s is enough for the state change.
            rascal.StateMachine.Update(0.1f);
            Assert.Equal("State_MoveThroughArc", rascal.StateMachineHolder.CurrentStateName);
        }
    }
}
