using System.Collections.Generic;
using Assets.Game.AI.Actors;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Spells;
using Assets.Game.UI.Combat.Pieces;
using Assets.QuaneRio.Heartbeat;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Each spell kind cast through its combat command (WorldModel.CreateSpell → Spell.Cast), its logic
    /// picked by the sheet's sSpellType, working on the world until it removes itself; a spell piece cast from the
    /// pointer. A troop relocated from the pointer.</summary>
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

        /// <summary>From the pointer: a spell piece carried by the crane onto the field casts its spell where it is
        /// dropped (CombatInputStrategy_DeploySpell → StandalonePlayer.UseSpellCard → the combat command).</summary>
        [Fact]
        public void ASpellPieceDraggedOntoTheFieldCastsItsSpellThere()
        {
            Load();
            CombatScene.LoadSharedReplacer();
            CombatInputScene.Build(scene.Combat);
            var piece = SpellPieceFacade.Find(EntityType.Spell02).WaitingPiece;
            Assert.True(EngineHost.RunUntil(() => piece.Draggable, 60 * 60)); // its cooldown

            // held out (its ball prefab unset), while a guide that requires a pause pauses the game and resumes it
            CombatInputScene.Aim(piece.transform.position);
            CombatInputScene.Hold(true);
            Assert.True(SpellPieceFacade.Find(EntityType.Spell02).DeployPiece.gameObject.activeSelf);
            GamePauser.Instance.Pause();
            EngineHost.Frame();
            GamePauser.Instance.Resume();
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(EngineHost.LoggedExceptions);
            CombatInputScene.Aim(new Vector3(1f, 0f, 2f));
            CombatInputScene.Hold(false);

            var spells = new List<Entity>();
            scene.World.GetEntities(EntityCategory.Spell, ref spells);
            var spell = (Spell)Assert.Single(spells);
            Assert.Equal(EntityType.Spell02, spell.EntityType);
            Assert.Equal(1f, spell.TargetPosition.x, 0.05f);
            Assert.Equal(2f, spell.TargetPosition.z, 0.05f);
            Assert.Empty(EngineHost.LoggedExceptions);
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

        /// <summary>From the pointer: with the Pick spell in hand, the crane lifts the player's troop it points at and
        /// puts it down where it is released in the relocate area (CombatInputStrategy_PickTroop → WorldModel.Pick and
        /// Relocate), which tells Combat_Relocate_Success; released outside it, the troop goes back and fights on.</summary>
        [Fact]
        public void TheCraneLiftsATroopAndPutsItDownElsewhere()
        {
            Load();
            CombatScene.LoadSharedReplacer();
            CombatInputScene.Build(scene.Combat);
            bool relocated = false;
            SystemEventDispatcher.Instance.OnSystemEvent += e => relocated |= e.evt == SystemEventType.Combat_Relocate_Success;
            var troop = scene.Troop(Team.Alpha, 0, -3f);
            Assert.True(EngineHost.RunUntil(() => !(troop.StateMachine.CurrentState is State_TroopDeploy), 60 * 5));

            CombatInputScene.Aim(troop.transform.position);
            CombatInputScene.Hold(true);
            CombatInputScene.Aim(new Vector3(1f, 0f, 4f)); // outside the relocate area: put back where it was
            CombatInputScene.Hold(false);
            Assert.False(relocated);
            Assert.False(troop.StateMachine.CurrentState is State_TroopPick || troop.StateMachine.CurrentState is State_TroopDeploy);
            Assert.Equal(-3f, troop.transform.position.z, 0.01f);

            CombatInputScene.Aim(troop.transform.position);
            CombatInputScene.Hold(true);
            Assert.IsType<State_TroopPick>(troop.StateMachine.CurrentState);
            CombatInputScene.Aim(new Vector3(-2f, 0f, -6f));
            CombatInputScene.Hold(false);

            Assert.True(relocated);
            Assert.IsType<State_TroopDeploy>(troop.StateMachine.CurrentState);
            Assert.Equal(-2f, troop.transform.position.x, 0.3f);
            Assert.Equal(-6f, troop.transform.position.z, 0.3f);
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
