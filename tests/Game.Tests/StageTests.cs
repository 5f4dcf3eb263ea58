using System.Linq;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using Assets.Game.UI.Scenes;
using Xunit;

namespace Game.Tests
{
    /// <summary>A stage key loads its shipped stage assets and registers the stage (the default one when it has none); the stage list gives the next stage.</summary>
    public class StageTests : EngineTest
    {
        [Fact]
        public void SelectingAStageLoadsItsModelsRegistersItAndPicksItsCombatScenes()
        {
            TutorialConfig.Instance = new TutorialConfig();
            var handler = new SceneReplacerHandler_Combat(StageKey.FromName("Normal_0103"), SceneNameGroupFactory.ForGearVR());

            handler.OnFadeOut();

            var stage = LaunchableStageRegistry.Current;
            Assert.Equal(StageKey.FromWorldStageNum(1, 3), stage.StageKey);
            Assert.NotEmpty(stage.Stage.spawnList);
            Assert.Equal(BackgroundType.Castle, stage.Config.background);
            Assert.Equal(new[] { "Mobile_Background_Combat_Castle", "Mobile_Combat" },
                handler.GetNextScenes().Select(s => s.sceneName));

            // a stage with no model launches the default stage, not the one registered before
            var missing = new SceneReplacerHandler_Combat(StageKey.FromName("Normal_0104"), SceneNameGroupFactory.ForGearVR());
            missing.OnFadeOut();
            Assert.Equal(StageKey.None, LaunchableStageRegistry.Current.StageKey);
            Assert.NotEmpty(missing.GetNextScenes());
        }

        /// <summary>
        /// The world stages live under Stages/w1, so the exact path misses and the similar name of the Normal list finds
        /// them; a challenge is found through the Extra list; only a missing stage fails.
        /// </summary>
        [Theory]
        [InlineData("Normal_0101", true, true, false)]
        [InlineData("Normal_0103", true, false, true)]
        [InlineData("Challenge_0001", true, false, false)]
        [InlineData("Normal_0104", false, false, false)]
        public void LoadModelFindsTheStageAndItsOverrides(string name, bool found, bool player, bool stats)
        {
            StageModel stage;
            ConfigModel config;
            OverrideConfig overrides;
            string err;

            bool ok = StageKey.FromName(name).LoadModel(out stage, out config, out overrides, out err);

            Assert.Equal(found, ok);
            Assert.NotNull(config);
            if (!found)
            {
                Assert.Null(stage);
                Assert.Equal("Cannot find Stage='" + name + "'", err);
                return;
            }
            Assert.NotNull(stage);
            Assert.Null(err);
            Assert.Equal(player, overrides.Player != null);
            Assert.Equal(stats, overrides.Stats != null);
        }

        [Fact]
        public void ChallengeConfigIsReadFromItsOwnAsset()
        {
            StageModel stage;
            ConfigModel config;
            OverrideConfig overrides;
            string err;

            StageKey.FromName("Challenge_0001").LoadModel(out stage, out config, out overrides, out err);

            Assert.Equal(BackgroundType.Volcano, config.background);
        }

        [Fact]
        public void NextStageFollowsTheListAndStopsAtTheLast()
        {
            var list = StageKeyList.WorldStage;
            var s1 = StageKey.FromWorldStageNum(1, 1);
            var s2 = StageKey.FromWorldStageNum(1, 2);
            var s3 = StageKey.FromWorldStageNum(1, 3);

            Assert.Equal(new[] { s1, s2, s3 }, list.GetWorldStageKeys(1));
            Assert.Empty(list.GetWorldStageKeys(2));
            Assert.Equal(s2, list.GetNextKey(s1));
            Assert.Equal(s3, list.GetNextKey(s2));
            Assert.Equal(s3, list.GetNextKey(s3));
            var challenge = StageKey.FromName("Challenge_0001");
            Assert.Equal(challenge, list.GetNextKey(challenge));
            Assert.Contains(challenge, StageKeyList.Extra.Keys);
        }
    }
}
