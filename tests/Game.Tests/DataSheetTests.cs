using System.Collections.Generic;
using System.Linq;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Spells;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shipped sheets (Resources/DataSheets) loaded through DataSheetInstaller, and the rules the game's code
    /// checks on their rows.
    /// </summary>
    public class DataSheetTests : EngineTest
    {
        public DataSheetTests() { DataSheetScene.InstallLevelUpSettings(); InstallDataSheets(); }

        static readonly NameEntityTypeTable Names = NameEntityTypeTable.Instance;

        [Fact]
        public void InstallerPublishesEveryTableAndRegistersEveryName()
        {
            Assert.Equal(16, TroopTable.Instance.Count);
            Assert.Equal(6, SpellTable.Instance.Count);
            Assert.Equal(11, ProjectileTable.Instance.Count);
            Assert.Equal(8, TowerUpgradeList.Instance.MaxLevel);
            Assert.NotNull(LevelUpTable.Instance.Find(EntityType.Tower01));
            Assert.NotNull(ChallengeTable.Instance);
            Assert.NotNull(WorldStageRewardTable.Instance);
            Assert.NotNull(StageHintTable.Instance);
            Assert.NotNull(LocalizationTable.Instance);
            Assert.NotNull(ResourceLevelList.Instance);

            // Every row's key names a real type, and every sName is registered to that type.
            foreach (var p in TroopTable.Instance.Items)
            {
                Assert.Equal(EntityCategory.Troop, EntityCategoryTable.Get(p.Key));
                Assert.Same(p.Value, EntityDataTable.Instance.GetTroop(p.Key));
                Assert.Equal(p.Key, Names[p.Value.sName]);
            }
            foreach (var p in ProjectileTable.Instance.Items)
            {
                Assert.Same(p.Value, EntityDataTable.Instance.GetProjectile(p.Key));
                Assert.Equal(p.Key, Names[p.Value.sName]);
            }
            foreach (var p in SpellTable.Instance.Items)
            {
                Assert.Same(p.Value, EntityDataTable.Instance.GetSpell(p.Key));
                Assert.Equal(p.Key, Names[p.Value.sName]);
            }
        }

        [Fact]
        public void BuildCacheFindsTheSixSpellsByTheirSheetNames()
        {
            var byName = new Dictionary<string, EntityType>
            {
                { "Fireball", Names.Spell_Fireball }, { "Arrows", Names.Spell_Lightning }, { "Food", Names.Spell_GearBoost },
                { "Pick", Names.Spell_Relocate }, { "Rage", Names.Spell_Rage }, { "Heal", Names.Spell_Heal },
            };
            foreach (var p in byName)
            {
                Assert.True(EntityTypeExtensions.SpellUnitTypeSet.Contains(p.Value), p.Key);
                Assert.Equal(p.Key, EntityDataTable.Instance.GetSpell(p.Value).sName);
            }
            Assert.Equal(6, byName.Values.Distinct().Count());
        }

        [Fact]
        public void BuildCacheThrowsNamingTheFirstMissingSpell()
        {
            // A separate name table, so the shared one the game reads stays as loaded.
            var table = new NameEntityTypeTable();
            foreach (var key in Names.Keys.Where(k => k != "Pick"))
            {
                table.Register(key, Names[key]);
            }

            var ex = Assert.Throws<KeyNotFoundException>(() => table.BuildCache());
            Assert.Contains("Pick", ex.Message);
            Assert.False(table.Register("Fireball", EntityType.Spell06)); // the first registration wins
            Assert.Equal(EntityType.Spell01, table["Fireball"]);
        }

        [Fact]
        public void ProjectileNamesAndSetsFollowTheSheets()
        {
            // Every troop's projectile is a registered projectile, and the melee set agrees with the projectile FSM.
            foreach (var troop in TroopTable.Instance.Values)
            {
                var projectile = Names[troop.sProjectile];
                Assert.True(EntityTypeExtensions.ProjectileTypeSet.Contains(projectile), troop.sName);
                var melee = new ProjectileEntryWrapper(EntityDataTable.Instance.GetProjectile(projectile)).melee;
                Assert.Equal(melee, EntityTypeExtensions.IsMeleeAttackType(projectile));
                Assert.Equal(melee, troop.sAttackType.StartsWith("Melee"));
            }

            var table = EntityDataTable.Instance;
            Assert.Equal(new[] { Names["TowerPlayerCannon"], Names["TowerPlayerMissile"] }, table.GetRelatedProjectileTypes(EntityType.Tower01)); // main and sub turret
            Assert.Equal(Names["TowerOpponent02"], table.GetRelatedProjectileTypes(EntityType.TowerOpponent02).Single());
            Assert.Equal(Names["Arrow"], table.GetRelatedProjectileTypes(EntityType.TroopOpponentBossReal02).Single());
            Assert.Empty(table.GetRelatedProjectileTypes(EntityType.Spell05));
            Assert.Throws<System.NotImplementedException>(() => table.GetRelatedProjectileTypes(EntityType.Projectile01));

            // The collection form merges shared projectiles and logs and skips types that have none.
            var merged = table.GetRelatedProjectileTypes(new[]
                { EntityType.TroopBase01, EntityType.TroopBase06, EntityType.TroopBase02, EntityType.Projectile03 });
            Assert.Equal(new[] { Names["MeleeAttack"], Names["TennisBall"] }.OrderBy(t => t), merged.OrderBy(t => t));
        }

        [Fact]
        public void EveryRowsEnumColumnsParse()
        {
            foreach (var troop in TroopTable.Instance.Values)
            {
                var w = new TroopEntryWrapper(troop);
                var player = EntityTypeExtensions.PlayerTroopUnitTypeSet.Contains(EntityTypeExtensions.KeyToType(troop.sKey));
                Assert.Equal(player, w.deploy != TroopDeployType.None); // only the player's cards are deployed
                Assert.NotEqual(TroopAudioType.None, w.audio);
            }
            foreach (var spell in SpellTable.Instance.Values)
            {
                var w = new SpellEntryWrapper(spell);
                Assert.Equal(spell.sName == "Food", w.deploy == DeployType.Immediate);
            }
        }

        [Fact]
        public void SpellRowsGiveWorkingParameters()
        {
            var table = EntityDataTable.Instance;

            // Fireball: towers take part of the inner damage, the outer ring hits for less than the inner one.
            var meteor = new SpellParam_Meteor(table.GetSpell(Names.Spell_Fireball), 1);
            Assert.InRange(meteor.Inner.towerDamage, 1, meteor.Inner.areaDamage - 1);
            Assert.InRange(meteor.Outer.areaDamage, 1, meteor.Inner.areaDamage - 1);
            Assert.True(meteor.Radius > meteor.DisplayRadius);

            // Lightning: towers take part of the damage.
            var arrows = new SpellParam_AreaAttack(table.GetSpell(Names.Spell_Lightning), 1);
            Assert.InRange(arrows.towerDamage, 1, arrows.areaDamage - 1);

            // Heal: a negative amount is a heal, sent every 0.1 s for the skill's duration.
            var heal = new SpellParam_Heal(table.GetSpell(Names.Spell_Heal), 1);
            Assert.True(heal.healAmount < 0);
            Assert.True(heal.skillDuration > 0f);

            // Rage: raises speed and damage, and does not slow the attacks.
            var rage = new SpellParam_Rage(table.GetSpell(Names.Spell_Rage), 1);
            Assert.True(rage.SpeedRatio > 1f);
            Assert.True(rage.DamageRatio > 1f);
            Assert.InRange(rage.HitSpeedRatio, 0.01f, 1f);
            Assert.True(rage.SkillDurationSeconds > 0f);

            // Food (gear boost): speeds the deck up for a while.
            var food = new SpellParam_Food(table.GetSpell(Names.Spell_GearBoost), 1);
            Assert.True(food.Multiplier > 1f);
            Assert.True(food.DurationSeconds > 0f);
        }

        [Fact]
        public void ResourceLevelsReadTheSheetUpToTheFirstEmptyRow()
        {
            var food = new ResourceLevels(ResourceLevelList.Instance, ResourceType.Food);
            Assert.Equal(5, food.MaxLevel);
            Assert.Equal(11, food[1].Max);
            Assert.Equal(15, food[5].Max);
            var mana = new ResourceLevels(ResourceLevelList.Instance, ResourceType.Mana);
            Assert.Equal(3, mana[1].Initial);
        }

        [Fact]
        public void LevelUpRowsAgreeWithTheOtherSheets()
        {
            var levelUp = LevelUpTable.Instance;
            // Every player card has a level-up row, and the tower's level cap is the tower sheet's last level.
            foreach (var type in EntityTypeExtensions.PlayerTroopUnitTypes.Concat(EntityTypeExtensions.SpellUnitTypes))
            {
                var unlock = levelUp.GetTroopUnlock(type);
                Assert.True(unlock.maxLevel >= 1, type.ToString());
                // A card that starts locked needs stars or gold to unlock.
                Assert.True(unlock.initialLevel > 0 || unlock.unlockStar > 0 || unlock.unlockCost > 0, type.ToString());
            }
            Assert.Equal(TowerUpgradeList.Instance.MaxLevel, EntityValueFacade.Instance.GetMaxLevel(EntityType.Tower01));
            Assert.Equal(10, EntityValueFacade.Instance.GetMaxLevel(EntityType.TroopBase04));

            Assert.Equal(9, levelUp.GetLastestUnlockStar());
            Assert.Equal(3, levelUp.GetUnlcokStarDiffFromPrev(EntityType.TroopBase06));
            Assert.Equal(6, levelUp.GetPrevUnlockStar(EntityType.TroopBase06));
            Assert.Equal(int.MaxValue, levelUp.GetPrevUnlockStar(EntityType.TroopBase01));
        }

        [Theory]
        [InlineData(EntityType.TroopBase01, 1, 100)]        // A + B*0
        [InlineData(EntityType.TroopBase01, 5, 300)]        // A + B*4
        [InlineData(EntityType.TroopBase01, 0, 100)]        // below level 1 costs A
        [InlineData(EntityType.TroopOpponentMinion01, 3, 1020)] // no row: the default curve 1000 + 10n
        [InlineData(EntityType.Tower01, 1, 100)]            // towers: the nCost of the level's row
        [InlineData(EntityType.Tower01, 8, 800)]
        public void UpgradeCostFollowsTheLevelUpColumns(EntityType type, int level, int cost)
        {
            Assert.Equal(cost, EntityValueFacade.Instance.GetUpgradeCost(type, level));
        }

        [Fact]
        public void UpgradeCostUsesTheQuadraticColumn()
        {
            var row = LevelUpTable.Instance.Find(EntityType.TroopBase02);
            var saved = row.fUpgradeC;
            try
            {
                row.fUpgradeC = 2.5f;
                Assert.Equal(100 + 50 * 3 + (int)(2.5f * 9), EntityValueFacade.Instance.GetUpgradeCost(EntityType.TroopBase02, 4));
            }
            finally { row.fUpgradeC = saved; }
        }
    }
}
