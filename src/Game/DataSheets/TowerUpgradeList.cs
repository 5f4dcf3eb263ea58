using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;

namespace Assets.Game.DataSheets
{
    /// <summary>
    /// The player tower's stats and upgrade cost per level, one row per level (nLevel, from 1).
    /// </summary>
    [System.Serializable]
    public class TowerUpgradeList : EntryList<TowerUpgradeDataEntry>
    {
        #region Singleton

        public static TowerUpgradeList Instance
        {
            get;
            set;
        }

        #endregion

        public TowerUpgradeList(IAssetLoader<TowerUpgradeDataEntry> loader)
            : base(loader)
        {
        }

        /// <summary>
        /// The highest nLevel in the sheet.
        /// </summary>
        public int MaxLevel
        {
            get
            {
                int max = 0;
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].nLevel > max)
                    {
                        max = this[i].nLevel;
                    }
                }
                return max;
            }
        }

        /// <summary>
        /// The row of level lv, or null if there is none.
        /// </summary>
        public TowerUpgradeDataEntry GetEntry(int lv)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].nLevel == lv)
                {
                    return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A new TowerStats built from the row of level lv.
        /// </summary>
        public TowerStats GetStats(int lv)
        {
            return new TowerStats(GetEntry(lv));
        }

        /// <summary>
        /// The price of the step from level lv to lv + 1 (the nCost of row lv).
        /// </summary>
        public TowerUpgradeCost GetUpgradeCost(int lv)
        {
            return new TowerUpgradeCost(GetEntry(lv));
        }
    }
}
