using Assets.Game.AI.Actors;
using Assets.Game.Core;
using Assets.Game.Spells;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J9: each spell kind cast through its combat command (WorldModel.CreateSpell → Spell.Cast), its logic
    /// picked by the sheet's sSpellType, working on the world until it removes itself.</summary>
    public class SpellTests : EngineTest
    {
        SpellScene scene;

        SpellScene Load()
        {
            InstallDataSheets();
            return scene = SpellScene.Load();
        }

        /// <summary>Runs until the spell has removed itself from the world (false when it never does).</summary>
        bool RunUntilSpellEnds(int maxFrames = 60 * 15)
        {
            return EngineHost.RunUntil(() => scene.World.GetSpellCount() == 0, maxFrames);
        }

        static float Lost(Actor actor, float before) { return before - actor.Health.Value; }

        // Meteor: inner ring (1.5) full damage, outer ring (3) the tier share; AreaAttack: one ring (3.5).
        [Theory]
        [InlineData(EntityType.Spell01, SpellType.Meteor)]
        [InlineData(EntityType.Spell02, SpellType.AreaAttack)]
        public void AnAttackSpellDamagesTheOtherTeamInItsRadiusOnly(EntityType type, SpellType kind)
        {
            Load();
            var own = scene.Troop(Team.Alpha, -2.5f, 0);
            var centre = scene.Troop(Team.Bravo, 0.3f, 0);
            var ring = scene.Troop(Team.Bravo, 2.5f, 0);
            var outside = scene.Troop(Team.Bravo, 0, 7f);
            float hpOwn = own.Health.Value, hpCentre = centre.Health.Value, hpRing = ring.Health.Value, hpOut = outside.Health.Value;

            var spell = scene.Cast(type, Team.Alpha, 0, 0);
            Assert.Equal(kind, spell.SpellType);
            // Read as the hits land, before the troops close in on each other.
            Assert.True(EngineHost.RunUntil(() => centre.Health.Value < hpCentre && ring.Health.Value < hpRing, 60 * 5));
            if (kind == SpellType.Meteor) Assert.True(Lost(centre, hpCentre) > Lost(ring, hpRing));
            Assert.Equal(0f, Lost(outside, hpOut));
            Assert.Equal(0f, Lost(own, hpOwn));

            Assert.True(RunUntilSpellEnds());
        }

        [Fact]
        public void HealRestoresTheCastersTroopsInItsField()
        {
            Load();
            var own = scene.Troop(Team.Alpha, 0, 0);
            var enemy = scene.Troop(Team.Bravo, 1.5f, 0);
            var away = scene.Troop(Team.Alpha, 0, -7f);
            own.Health.Value = enemy.Health.Value = away.Health.Value = 50;

            var spell = scene.Cast(EntityType.Spell06, Team.Alpha, 0, 0);
            Assert.Equal(SpellType.Heal, spell.SpellType);
            Assert.True(EngineHost.RunUntil(() => own.Health.Value > 50, 60 * 5));
            Assert.True(enemy.Health.Value <= 50);
            Assert.Equal(50f, away.Health.Value);

            Assert.True(RunUntilSpellEnds());
        }

        [Fact]
        public void RageBuffsTheCastersTroopsInItsFieldWhileItLasts()
        {
            Load();
            var own = scene.Troop(Team.Alpha, 0, 0);
            var enemy = scene.Troop(Team.Bravo, 1.5f, 0);

            var spell = scene.Cast(EntityType.Spell05, Team.Alpha, 0, 0);
            Assert.Equal(SpellType.Rage, spell.SpellType);
            Assert.True(EngineHost.RunUntil(() => own.Rage.Activated, 60 * 5));
            Assert.False(enemy.Rage.Activated);

            Assert.True(RunUntilSpellEnds());
            Assert.False(own.Rage.Activated);
        }

        [Fact]
        public void FoodSpeedsUpTheTroopDeckForItsDuration()
        {
            var s = Load();
            var deck = s.Combat.Player.troopDeck;
            var multiplier = new SpellParam_Food(EntityDataTable.Instance.GetSpell(EntityType.Spell04), 1).Multiplier;

            var spell = s.Cast(EntityType.Spell04, Team.Alpha, 0, 0);
            Assert.Equal(SpellType.Food, spell.SpellType);
            Assert.True(EngineHost.RunUntil(() => deck.TimeScale != 1f, 60 * 20));
            Assert.Equal(multiplier, deck.TimeScale);

            Assert.True(RunUntilSpellEnds(60 * 20));
            Assert.Equal(1f, deck.TimeScale);
        }

        /// <summary>The relocate spell's work is done by the world: a picked troop is redeployed where it is
        /// dropped, and goes back to fighting when the drop fails.</summary>
        [Fact]
        public void APickedTroopIsRedeployedOrResumes()
        {
            Load();
            var troop = scene.Troop(Team.Alpha, 0, -3f);
            Assert.True(EngineHost.RunUntil(() => !(troop.StateMachine.CurrentState is State_TroopDeploy), 60 * 5));

            scene.World.Pick(troop);
            Assert.IsType<State_TroopPick>(troop.StateMachine.CurrentState);
            troop.transform.position = new Vector3(2, 2, -1); // carried by the crane
            scene.World.Relocate(troop, true);
            Assert.IsType<State_TroopDeploy>(troop.StateMachine.CurrentState);

            Assert.True(EngineHost.RunUntil(() => !(troop.StateMachine.CurrentState is State_TroopDeploy), 60 * 5));
            Assert.Equal(0f, troop.transform.position.y);
            scene.World.Pick(troop);
            scene.World.Relocate(troop, false);
            Assert.False(troop.StateMachine.CurrentState is State_TroopPick || troop.StateMachine.CurrentState is State_TroopDeploy);
        }
    }
}
