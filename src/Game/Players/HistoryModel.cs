/*
 * Holds per-stage play history rows, each with clear and play counts and three star flags, in a
 * stage play database serialized to XML under the "history-model" root. Per-key operations go
 * through GetOrCreate, so they add a row for a stage seen for the first time. The bulk setters
 * walk every stored row.
 */
using Assets.Game.Stages;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Assets.Game.Players
{
    [Serializable]
    [XmlRoot("history-model")]
    public class HistoryModel : BaseStagePlayDatabase<HistoryRow>
    {
        /// <summary>
        /// Supplies the name comparer that the base class uses for rows.
        /// </summary>
        protected override IComparer<HistoryRow> GetNameComparer()
        {
            return HistoryRow.NameComparer;
        }

        public void SetClearCountToAll(int cnt)
        {
            for (int i = 0; i < this.worldStageRows.Count; ++i)
            {
                HistoryRow row = this.worldStageRows[i];
                row.ClearCount = cnt;
                // Raises the play count to at least the clear count, e.g. cnt 3 with play count 1
                // makes the play count 3.
                if (row.PlayCount < row.ClearCount)
                    row.PlayCount = row.ClearCount;
            }
        }

        public void SetPlayCountToAll(int cnt)
        {
            for (int i = 0; i < this.worldStageRows.Count; ++i)
            {
                HistoryRow row = this.worldStageRows[i];
                // Unlike SetClearCountToAll, clear counts are left alone, so they can end up above
                // the play count.
                row.PlayCount = cnt;
            }
        }

        public void IncreaseClearCount(StageKey key)
        {
            var row = this.GetOrCreate(key);
            row.IncreaseClearCount();
        }

        public void IncreasePlayCount(StageKey key)
        {
            var row = this.GetOrCreate(key);
            row.IncreasePlayCount();
        }

        public void UpdateStarCount(StageKey key, bool star1_condition, bool star2_condition, bool star3_condition)
        {
            var row = this.GetOrCreate(key);
            // A star only moves from unearned to earned: a stored true stays true even when the
            // new condition is false.
            if (row.Star1_Condition == false)
                row.Star1_Condition = star1_condition;
            if (row.Star2_Condition == false)
                row.Star2_Condition = star2_condition;
            if (row.Star3_Condition == false)
                row.Star3_Condition = star3_condition;
        }

        public void Reset(StageKey key)
        {
            var row = this.GetOrCreate(key);
            row.Reset();
        }

        public StageKey LastClearedWorldStageKey
        {
            get
            {
                // Scans from the end and returns the key of the last row in list order with a
                // clear. An empty list or no cleared rows gives StageKey.None.
                for (int i = this.worldStageRows.Count - 1; i >= 0; --i)
                {
                    var row = this.worldStageRows[i];
                    if (row.ClearCount > 0)
                    {
                        return row.StageKey;
                    }
                }

                return StageKey.None;
            }
        }
    }
}
