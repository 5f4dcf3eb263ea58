using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Entities;
using Assets.Game.Options;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.QuaneRio.Heartbeat;
using Assets.QuaneRio.M17N;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Manage menu's upgrades and unlocks, and the options, through the saved models and the
    /// database facades that load them (Awake) and save them.
    /// </summary>
    public class ProgressionTests : EngineTest
    {
        public ProgressionTests()
        {
            InstallDataSheets();
        }

        static T Facade<T>() where T : Component
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        /// <summary>A new player (no money, tower 1, Rascal at 1, HammerKart locked) upgrades and unlocks, saves when the
        /// app is paused, and gets it all back when the facade loads the save again.</summary>
        [Fact]
        public void UpgradesAndUnlocksSpendMoneyOrNeedStarsAndSurviveSaveAndLoad()
        {
            Facade<DatabaseFacade_History>();
            var playerFacade = Facade<DatabaseFacade_Player>();
            var model = PlayerPersistentDatabase.Instance.Model;
            var rascal = model.CreateUpgradeFacade(EntityType.TroopBase01);
            var tower = model.TowerUpgradeView;
            var hammerKart = model.CreateTroopUnlockFacade(EntityType.TroopBase04);

            Assert.False(rascal.Upgrade()); // 0 money
            Assert.False(tower.UpgradeCommon());
            Assert.False(hammerKart.Unlockable); // 3 stars needed, none won
            Assert.Equal(1, rascal.CardStatus.Level);
            Assert.Equal(1, model.Tower.Level);

            model.MoneyView.Gain(1000);
            Assert.True(rascal.Upgrade()); // LevelUp row a=100 at level 1
            Assert.True(tower.UpgradeCommon()); // TowerUpgrade level 1 costs 100
            Assert.Equal(800, model.Money);
            Assert.Equal(2, rascal.CardStatus.Level);
            Assert.Equal(2, model.Tower.Level);

            HistoryDatabase.Instance.Model.UpdateStarCount(StageKey.FromWorldStageNum(1, 1), true, true, true);
            Assert.True(hammerKart.Unlockable);
            Assert.True(hammerKart.Unlock());
            Assert.Equal(1, model.GetCardStatus(EntityType.TroopBase04).Level);

            EngineHost.SetApplicationPaused(true); // to the background: the facade saves
            Assert.False(model.Dirty);
            model.MoneyView.Gain(5); // after the save: not on disk
            Object.DestroyImmediate(playerFacade.gameObject);
            Facade<DatabaseFacade_Player>();

            var loaded = PlayerPersistentDatabase.Instance.Model;
            Assert.NotSame(model, loaded);
            Assert.Equal(800, loaded.Money);
            Assert.Equal(2, loaded.Tower.Level);
            Assert.Equal(2, loaded.GetCardStatus(EntityType.TroopBase01).Level);
            Assert.Equal(1, loaded.GetCardStatus(EntityType.TroopBase04).Level);
            Assert.Equal(0, loaded.GetCardStatus(EntityType.TroopBase05).Level);
        }

        [Fact]
        public void DowngradesRefundThePriceOfTheStepUndoneAndStopAtLevelOne()
        {
            Facade<DatabaseFacade_Player>();
            var model = PlayerPersistentDatabase.Instance.Model;
            model.MoneyView.Gain(1000);
            var rascal = model.CreateUpgradeFacade(EntityType.TroopBase01);
            rascal.Upgrade();
            rascal.Upgrade(); // 100 + 150
            model.TowerUpgradeView.UpgradeCommon(); // 100

            Assert.True(rascal.Downgrade());
            Assert.True(model.TowerUpgradeView.DowngradeCommon());
            Assert.Equal(1000 - 100 - 150 - 100 + 150 + 100, model.Money);
            Assert.True(rascal.Downgrade());
            Assert.False(rascal.Downgrade());
            Assert.False(model.TowerUpgradeView.DowngradeCommon());
            Assert.Equal(1000, model.Money);
            Assert.Equal(1, rascal.CardStatus.Level);
        }

        /// <summary>
        /// A finished combat on 1-1 (player tower of 2000 HP), as the world submits it: the first clear pays
        /// WorldStageReward's first gold, later ones the repeat gold; stars for the win, the tower at full health and a
        /// clear under 121 s; a loss pays nothing.
        /// </summary>
        [Theory]
        [InlineData(Team.Alpha, 0, 2000f, 60f, 120, true, true, true)]
        [InlineData(Team.Alpha, 1, 1999f, 60f, 25, true, false, true)]
        [InlineData(Team.Alpha, 2, 2000f, 121f, 25, true, true, false)]
        [InlineData(Team.Bravo, 0, 2000f, 60f, 0, false, false, false)]
        public void CombatResultGivesGoldAndStarsByTheirRules(Team winner, int clears, float towerHp, float seconds,
            int gold, bool star1, bool star2, bool star3)
        {
            var result = FinishedCombat(winner, clears, towerHp, seconds);

            Assert.Equal(gold, result.GoldReward);
            Assert.Equal((star1 ? 1 : 0) + (star2 ? 1 : 0) + (star3 ? 1 : 0), result.StarReward);
            Assert.Equal(new[] { star1, star2, star3 }, new[] { result.Star_1_Condition, result.Star_2_Condition, result.Star_3_Condition });
            Assert.Equal(seconds, result.PlayTime, 0.01f);
        }

        [Fact]
        public void AppliedResultPaysTheGoldAndRecordsTheStars()
        {
            Facade<DatabaseFacade_History>();
            Facade<DatabaseFacade_Player>();
            var result = FinishedCombat(Team.Alpha, 0, 1000f, 60f);
            result.Previous_Star1_Condition = true;

            result.ApplyDatabase();

            Assert.Equal(120, PlayerPersistentDatabase.Instance.Model.Money);
            Assert.Equal(1, result.NewStarCount); // the time star; the win star was already held
            var row = HistoryDatabase.Instance.Model.Get(StageKey.FromWorldStageNum(1, 1));
            Assert.Equal(new[] { true, false, true }, new[] { row.Star1_Condition, row.Star2_Condition, row.Star3_Condition });
        }

        static CombatResult FinishedCombat(Team winner, int clears, float towerHp, float seconds)
        {
            var world = new WorldModel(null, null, null);
            var go = new GameObject("Tower01");
            var health = go.AddComponent<YounGenTech.HealthScript.Health>();
            health.MaxValue = 2000f;
            health.Value = towerHp;
            var tower = go.AddComponent<Actor>();
            tower.EntityType = EntityType.Tower01;
            SetSerialized(tower, "team", Team.Alpha);
            tower.UniqueID = 1;
            world.KnownCache.Register(tower);

            SecondTimer timer;
            Clock.Global.CreateTimer(out timer, true);
            Clock.Global.FixedTick(seconds);
            var result = new CombatResult(world, timer)
            {
                Key = StageKey.FromWorldStageNum(1, 1), PreviousClearCount = clears, Winner = winner
            };
            result.Submit();
            Clock.Global.RemoveTimer(timer);
            return result;
        }

        /// <summary>The option menu's volume accessors and language popup change the model; the save brings them back,
        /// a muted channel keeping its level.</summary>
        [Fact]
        public void VolumesAndLanguageAreSavedAndLoadedBack()
        {
            var facade = Facade<DatabaseFacade_Option>();
            var model = OptionDatabase.Instance.Model;
            Assert.Equal(100, model.VolumeBgm);
            Assert.Equal(70, model.VolumeEffect);
            Facade<LanguageSelector>();

            new BgmVolumeAccessor(model).Volume = 40;
            new SoundEffectVolumeAccessor(model).ActiveFlag = false;
            LanguageSelector.Current = LanguageType.Korean;
            model.CustomLanguageAssigned = true;
            Assert.Equal(0, model.VolumeEffect);
            facade.Save();
            EngineHost.Reset();

            Facade<DatabaseFacade_Option>();
            var loaded = OptionDatabase.Instance.Model;
            Assert.NotSame(model, loaded);
            Assert.Equal(40, loaded.VolumeBgm);
            Assert.Equal(0, loaded.VolumeEffect);
            Assert.Equal(70, loaded.RawVolumeEffect);
            Assert.Equal(LanguageType.Korean, loaded.ActiveLanguage);
            Facade<LanguageSelector>();
            Assert.Equal(LanguageType.Korean, LanguageSelector.Current);
        }
    }
}
