using Assets.QuaneRio.DataSheets;
using Assets.Game.Stages;

namespace Assets.Game.DataSheets
{
    /// <summary>
    /// Gold rewards of the world stages, one row per world and stage pair.
    /// </summary>
    [System.Serializable]
    public class WorldStageRewardTable : EntryList<WorldStageRewardDataEntry>
    {
        #region Singleton

        public static WorldStageRewardTable Instance
        {
            get;
            set;
        }

        #endregion

        public WorldStageRewardTable(IAssetLoader<WorldStageRewardDataEntry> loader)
            : base(loader)
        {
        }

        /// <summary>
        /// The row of world and stage numbers (both 1-based), or null if there is none.
        /// </summary>
        public WorldStageRewardDataEntry GetEntry(int world, int stage)
        {
            for (int i = 0; i < this.Count; i++)
            {
                var entry = this[i];
                if (entry.nWorld == world && entry.nStage == stage)
                {
                    return entry;
                }
            }
            return null;
        }

        /// <summary>
        /// The first clear gives nGoldFirst, and repeat clears give nGoldRepeat.
        /// </summary>
        public int GetGoldReward(StageKey key, bool isFirst)
        {
            var entry = this.GetEntry(key.WorldNum, key.StageNum);

            if (isFirst)
            {
                return entry.nGoldFirst;
            }
            else
            {
                return entry.nGoldRepeat;
            }
        }
    }
}
