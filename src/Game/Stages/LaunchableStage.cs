/*
 * Bundles what a stage needs at start: its model, key, config and override settings, plus a
 * registry holding the current stage. Create loads these through the key built from a stage name.
 * DefaultValue uses the default stage model with an empty key and a fresh config. Player config
 * and tower stats come from the override settings when present, otherwise from persistent player
 * data and the tower upgrade list.
 */
using Assets.Game.Players;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using UnityEngine;

namespace Assets.Game.Stages
{
    public class LaunchableStageRegistry
    {
        /// <summary>
        /// A single static slot; Register replaces any previous stage and accepts null, after which
        /// IsRegistered reports false.
        /// </summary>
        private static LaunchableStage current;

        public static LaunchableStage Current { get { return current; } }
        public static bool IsRegistered() { return current != null; }

        public static void Register(LaunchableStage si)
        {
            current = si;
        }
    }

    public class LaunchableStage
    {
        public StageModel Stage { get { return stage; } }

        public StageKey StageKey { get { return stageKey; } }

        public string Name { get { return this.StageKey.ShortName; } }
        public ConfigModel Config { get { return config; } }

        /// <summary>
        /// The None initializer is always overwritten by the constructor.
        /// </summary>
        private readonly StageKey stageKey = StageKey.None;
        private readonly StageModel stage;
        private readonly OverrideConfig overrideConfig;
        private readonly ConfigModel config;

        public LaunchableStage(StageModel stage, StageKey stageKey,
            OverrideConfig overrideConfig, ConfigModel config)
        {
            // Callers must supply a non-null stage, override and config.
            Debug.Assert(stage != null);
            Debug.Assert(overrideConfig != null);
            Debug.Assert(config != null);

            this.config = config;
            this.stage = stage;
            this.overrideConfig = overrideConfig;
            this.stageKey = stageKey;
        }

        /// <summary>
        /// Returns null when the overrides carry no stats, so callers must fall back to base stats.
        /// </summary>
        public TroopStatsOverride GetTroopStatsOverride(EntityType t)
        {
            if (overrideConfig.Stats == null)
            {
                return null;
            }

            return overrideConfig.Stats.GetTroopStatsOverride(t);
        }

        public TowerStats GetPlayerTowerStats()
        {
            // The player tower is always the Tower01 type.
            var player_tower_type = EntityType.Tower01;
            // Reads the registered stage's player config rather than this instance's, so a stage
            // must be registered before this is called.
            var player_config = LaunchableStageRegistry.Current.PlayerConfig;
            var player_tower_lv = player_config.towerLevel;
            var tower_stats = TowerUpgradeList.Instance.GetStats(player_tower_lv);

            // Without override stats, or with no override for Tower01, the upgrade list's stats
            // for that tower level are returned as they are.
            if (overrideConfig.Stats == null) { return tower_stats; }

            var update = overrideConfig.Stats.GetTowerStatsOverride(player_tower_type);

            if (update != null)
            {
                tower_stats = update.Apply(tower_stats);
            }

            return tower_stats;
        }

        // player config
        private PlayerConfig _playerConfig;
        public PlayerConfig PlayerConfig
        {
            get
            {
                // Built on first access and cached, so later changes to persistent data do not
                // reach it.
                if (_playerConfig == null)
                {
                    _playerConfig = CreatePlayerConfig();
                }

                return _playerConfig;
            }
        }

        PlayerConfig CreatePlayerConfig()
        {
            // Override player settings take priority over saved player data.
            if (overrideConfig.Player != null)
            {
                return overrideConfig.Player.CreatePlayerConfig();
            }

            return PlayerPersistentDatabase.Instance.Model.CreatePlayerConfig();
        }

        public static LaunchableStage DefaultValue
        {
            get
            {
                var s = StageDatabase.Instance.GetDefault();
                var key = StageKey.None;
                var cfg = new ConfigModel();
                OverrideConfig oc = OverrideConfig.Create(key);
                return new LaunchableStage(s, key, oc, cfg);
            }
        }

        public static LaunchableStage Create(string stageName)
        {
            StageModel s;
            OverrideConfig oc;
            ConfigModel cfg;
            string playerConfig;
            // The key built from the name loads the stage, config and overrides in one call.
            StageKey key = StageKey.FromName(stageName);

            key.LoadModel(out s, out cfg, out oc, out playerConfig);

            return new LaunchableStage(s, key, oc, cfg);
        }
    }
}
