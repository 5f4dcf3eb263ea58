/*
 * Exercises the game core's static rules with fixed inputs and hand-traced expected values: the
 * EntityType-to-category table and the typed subsets of EntityType, the string-key lookups, the
 * range-limited EntityDictionary, the level calculators and their factory, the damage formula and
 * the rage stat scaling. Each test builds its own objects. The only shared state is the level-up
 * settings the constructor installs and, in the last test, the installed data sheets. The factory
 * and the settings-based ratio calculator depend on the constructor having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Core;
using Assets.Game.Spells;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game core's rules: EntityType ranges and categories, name lookups, level, damage and rage calculators.
    /// </summary>
    public class CoreRulesTests : EngineTest
    {
        // The project context installs the level-up settings before anything asks for a level calculator.
        public CoreRulesTests() { DataSheetScene.InstallLevelUpSettings(); }

        /// <summary>
        /// Each row pairs one type from a range with the category the table must return; None maps
        /// to the None category rather than throwing.
        /// </summary>
        [Theory]
        [InlineData(EntityType.TroopBase06, EntityCategory.Troop)]
        [InlineData(EntityType.TroopOpponentBossReal02, EntityCategory.Troop)]
        [InlineData(EntityType.Tower01, EntityCategory.Tower)]
        [InlineData(EntityType.TowerOpponent03, EntityCategory.Tower)]
        [InlineData(EntityType.Spell06, EntityCategory.Spell)]
        [InlineData(EntityType.Projectile10, EntityCategory.Projectile)]
        [InlineData(EntityType.None, EntityCategory.None)]
        public void EveryTypeHasTheCategoryItsNameNames(EntityType type, EntityCategory category)
        {
            Assert.Equal(category, EntityCategoryTable.Get(type));
        }

        [Fact]
        public void TypeSetsSplitPlayerAndOpponent()
        {
            // The end-of-range sentinel has no category entry, so the lookup throws instead of
            // defaulting to None.
            Assert.Throws<KeyNotFoundException>(() => EntityCategoryTable.Get(EntityType.TroopBaseEndOfEnum));

            Assert.Equal(new[] { EntityType.Tower01 }, EntityTypeExtensions.PlayerTowerUnitTypes);
            Assert.Equal(3, EntityTypeExtensions.OpponentTowerUnitTypes.Length);
            // The player troop types are exactly the enum values 1 to 6; both sides are sorted, so
            // only membership is compared, not order.
            Assert.Equal(Enumerable.Range(1, 6).Select(i => (EntityType)i).OrderBy(t => t),
                EntityTypeExtensions.PlayerTroopUnitTypes.OrderBy(t => t));
            Assert.Equal(10, EntityTypeExtensions.OpponentTroopUnitTypes.Length);
            // Minions and bosses are separate sets: TroopOpponentBoss01 is not a minion, while the
            // TroopOpponentBossReal types are in the boss set.
            Assert.Contains(EntityType.TroopOpponentMinion04, EntityTypeExtensions.OpponentTroopMinionUnitTypeSet);
            Assert.DoesNotContain(EntityType.TroopOpponentBoss01, EntityTypeExtensions.OpponentTroopMinionUnitTypeSet);
            Assert.Contains(EntityType.TroopOpponentBossReal01, EntityTypeExtensions.OpponentTroopBossUnitTypeSet);
            Assert.Equal(6, EntityTypeExtensions.SpellUnitTypes.Length);
            Assert.Equal(11, EntityTypeExtensions.ProjectileTypes.Length);
            // No sentinel value whose name ends in EndOfEnum leaks into the combined troop list.
            Assert.DoesNotContain(EntityTypeExtensions.TroopUnitTypes, t => t.ToString().EndsWith("EndOfEnum"));
        }

        [Fact]
        public void CategoryKeysTryThePrefix()
        {
            // A short key gets the category's prefix tried in front of it, so "04" finds Spell04;
            // the lowercase "opponentminion02" still resolves, and a key that already carries the
            // prefix, such as "Projectile01", works too.
            Assert.Equal(EntityType.Spell04, "04".KeyToSpell());
            Assert.Equal(EntityType.TroopOpponentMinion02, EntityTypeExtensions.KeyToTroop("opponentminion02"));
            Assert.Equal(EntityType.Projectile01, EntityTypeExtensions.KeyToProjectile("Projectile01"));
            Assert.Equal(EntityType.TowerOpponent01, EntityTypeExtensions.KeyToTower("Opponent01"));
            // An empty key, or a number with no matching type, gives None instead of throwing.
            Assert.Equal(EntityType.None, EntityTypeExtensions.KeyToSpell(""));
            Assert.Equal(EntityType.None, EntityTypeExtensions.KeyToSpell("99"));
        }

        [Fact]
        public void EntityDictionaryPacksOnlyItsRanges()
        {
            // TroopFlags limits the dictionary to the troop ranges, and base, minion and boss
            // types are all accepted.
            var troops = new EntityDictionary<string>(EntityDictionaryFlagExtensions.TroopFlags);
            troops[EntityType.TroopBase06] = "a";
            troops[EntityType.TroopOpponentMinion01] = "b";
            troops[EntityType.TroopOpponentBossReal02] = "c";
            Assert.Equal("a", troops[EntityType.TroopBase06]);
            Assert.Equal("b", troops[EntityType.TroopOpponentMinion01]);
            Assert.Equal("c", troops[EntityType.TroopOpponentBossReal02]);

            // In range but never set: present as a key, absent as a value.
            Assert.True(troops.ContainsKey(EntityType.TroopBase01));
            Assert.False(troops.TryGetValue(EntityType.TroopBase01, out _));
            Assert.Throws<KeyNotFoundException>(() => troops[EntityType.TroopBase01]);
            // Outside every range.
            Assert.False(troops.ContainsKey(EntityType.Tower01));
            // Writing a key outside the ranges must throw exactly System.Exception, since xUnit's
            // Throws checks the exact type.
            Assert.Throws<Exception>(() => troops[EntityType.Tower01] = "x");

            troops.Clear();
            // After Clear, a value stored before is no longer found.
            Assert.False(troops.TryGetValue(EntityType.TroopBase06, out _));

            // With no flags the dictionary covers the whole enum, from None up to Projectile10.
            var all = new EntityDictionary<int>();
            all[EntityType.None] = 1;
            all[EntityType.Projectile10] = 2;
            Assert.Equal(1, all[EntityType.None]);
            Assert.Equal(2, all[EntityType.Projectile10]);
        }

        [Fact]
        public void RatioCalculatorMultipliesTheRatiosAndRepeatsTheLast()
        {
            // Level 1 keeps the base value, and level 2 applies the ratio 1.5: 300 becomes 450.
            ILevelCalculator player = new RatioBasedLevelCalculator(new LevelUpSettings().playerTroopRatioList);
            Assert.Equal(300, player.CalcStatus(1, 300));
            Assert.Equal(450, player.CalcStatus(2, 300));
            // Index 0 holds the ratio 1 of the base level.
            Assert.Equal(1f, player.GetRatio(0));
            // Past the list (8 ratios) each level multiplies by the last one, 1.2.
            Assert.Equal(player.GetRatio(8) * 1.2f * 1.2f, player.GetRatio(10), 4);
            Assert.Equal(40, player.CalcStatus(3, 20)); // 20 * 1.5 * 1.334 = 40.02, truncated

            // The exponential calculator multiplies by the factor once per level above 1: 100 ×
            // 1.1 × 1.1 = 121 at level 3.
            var exp = LevelCalculatorFactory.CreateExponential(1.1f);
            Assert.Equal(121, exp.CalcStatus(3, 100));
            // The constant calculator returns the base value whatever the level.
            Assert.Equal(7, LevelCalculatorFactory.CreateConst().CalcStatus(9, 7));

            // The table calculator reads the entry for the level, counting from 1, so level 2
            // gives 20. Level 0 falls back to the base value 5, and level 7, past the table, stays
            // at the last entry, 30.
            var table = new TableValueBasedLevelCalculator(new[] { 10, 20, 30 });
            Assert.Equal(5, table.CalcStatus(0, 5));
            Assert.Equal(20, table.CalcStatus(2, 5));
            Assert.Equal(30, table.CalcStatus(7, 5));
            // Past its two entries the ratio stays at the last one without compounding: level 5
            // gives 20 × 2 = 40.
            var tableRatio = new TableRatioBasedLevelCalculator(new[] { 1f, 2f });
            Assert.Equal(40, tableRatio.CalcStatus(5, 20));
        }

        [Fact]
        public void FactoryGivesTroopsTheSettingsRatiosAndOthersAConstant()
        {

            // A player troop gets the settings' player ratios (1.5 at level 2) and an opponent
            // boss a list with 1.1 at level 2, while towers and spells keep the base value at any
            // level.
            Assert.Equal(150, LevelCalculatorFactory.Get(EntityType.TroopBase01).CalcStatus(2, 100));
            Assert.Equal(110, LevelCalculatorFactory.Get(EntityType.TroopOpponentBoss02).CalcStatus(2, 100));
            Assert.Equal(100, LevelCalculatorFactory.Get(EntityType.Tower01).CalcStatus(5, 100));
            Assert.Equal(100, LevelCalculatorFactory.Get(EntityType.Spell02).CalcStatus(5, 100));
        }

        /// <summary>
        /// The rows fit damage divided by 1 + r + r², with r = defense / damage, then truncated.
        /// For example, 100 against 50 gives r = 0.5, a divisor of 1.75 and 57, and 40 against 10
        /// gives r = 0.25, a divisor of 1.3125 and 30. The result is at least 1, and a negative
        /// defense gives 0.
        /// </summary>
        [Theory]
        [InlineData(100, 50, 57)]   // 100 / (1 + 0.5 + 0.25)
        [InlineData(40, 0, 40)]     // no defense: full damage
        [InlineData(40, 10, 30)]    // a Rascal on a HammerKart: 40 / 1.3125
        [InlineData(1, 1000, 1)]    // at least 1
        [InlineData(100, -1, 0)]    // negative defense: none
        public void DamageFallsWithDefense(int damage, int defense, int expected)
        {
            Assert.Equal(expected, DamageCalculator.Calc(damage, defense));
        }

        [Fact]
        public void RageScalesTheSavedStatsOnceAndRestoresThem()
        {
            var go = new GameObject("Troop");
            go.SetActive(false);
            var actor = go.AddComponent<Actor>();
            actor.Damage = 40;
            actor.SpeedScaled = 150;
            actor.HitSpeedMilliseconds = 1000;

            // Reset records the actor's current stats as the base that later Enable calls scale.
            var rage = actor.Rage;
            rage.Reset(actor);
            // The arguments scale speed, damage and hit interval: 150 × 1.25 = 187.5 truncated to
            // 187, 40 × 1.5 = 60, and 1000 × 0.8 = 800.
            rage.Enable(1.25f, 1.5f, 0.8f);
            Assert.True(rage.Activated);
            Assert.Equal(60, actor.Damage);
            Assert.Equal(187, actor.SpeedScaled);
            Assert.Equal(800, actor.HitSpeedMilliseconds);

            rage.Enable(1.25f, 1.5f, 0.8f); // from the saved stats again: never stacks
            Assert.Equal(60, actor.Damage);

            // Disable writes the saved base stats back.
            rage.Disable();
            Assert.False(rage.Activated);
            Assert.Equal(40, actor.Damage);
            Assert.Equal(150, actor.SpeedScaled);
            Assert.Equal(1000, actor.HitSpeedMilliseconds);

            // A calculator that was never Reset with an actor still switches to activated.
            var detached = new RageCalculator();
            detached.Enable(2f, 2f, 2f);
            Assert.True(detached.Activated);
        }

        [Fact]
        public void RageSpellRatiosGrowTenPercentPerLevel()
        {
            InstallDataSheets();
            // The rage spell's sheet row is found through the type the name table holds for it.
            var entry = EntityDataTable.Instance.GetSpell(NameEntityTypeTable.Instance.Spell_Rage);
            var lv1 = new SpellParam_Rage(entry, 1);
            var lv3 = new SpellParam_Rage(entry, 3);
            // Two levels above level 1 multiply the damage ratio by 1.1 twice: 1.1 × 1.1 = 1.21.
            Assert.Equal(lv1.DamageRatio * 1.21f, lv3.DamageRatio, 4);
            // The speed ratio is the row's nOptB column read as a percentage.
            Assert.Equal(entry.nOptB * 0.01f, lv1.SpeedRatio, 4);
        }
    }
}
