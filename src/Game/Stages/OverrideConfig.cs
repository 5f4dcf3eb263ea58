/*
 * Finds the player override and stats override for one stage name, using each container's MakeName
 * to build the lookup key. The results are exposed through Player and Stats.
 */
namespace Assets.Game.Stages
{
    public class OverrideConfig
    {
        private readonly PlayerOverrideModel playerOverride;
        private readonly StatsOverrideModel statsOverride;

        public OverrideConfig(string name)
        {
            // A stage name "X" becomes "X_Player" here. The stats key comes from
            // StatsOverrideContainer.MakeName in the same way.
            var playerName = PlayerOverrideContainer.MakeName(name);
            bool foundPlayer = PlayerOverrideDatabase.Instance.Find(playerName, out playerOverride);

            var statsName = StatsOverrideContainer.MakeName(name);
            bool foundStats = StatsOverrideDatabase.Instance.Find(statsName, out statsOverride);
        }

        public PlayerOverrideModel Player => playerOverride;
        public StatsOverrideModel Stats => statsOverride;

        /// <summary>
        /// Only the key's StageName is used, so two keys with the same StageName share one set of
        /// overrides.
        /// </summary>
        public static OverrideConfig Create(StageKey key)
        {
            var name = key.StageName;
            return new OverrideConfig(name);
        }
    }
}
