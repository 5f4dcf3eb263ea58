/*
 * Supplies gold amounts for stage clears and troop kills. The factory returns the world-stage
 * calculator, which reads clear rewards from the world stage reward table. Kills are priced from
 * each troop's base gold, scaled up by level.
 */
using Assets.Game.Core;
using Assets.Game.DataSheets;
using UnityEngine;

namespace Assets.Game.Stages
{
    public class GoldRewardCalculatorFactory
    {
        private static readonly IGoldRewardCalculator world = new WorldStageGoldRewardCalculator();
        private static readonly IGoldRewardCalculator dummy = new DummyGoldRewardCalculator();

        internal static IGoldRewardCalculator Get(StageKey key)
        {
            // The key does not affect the result.
            return world;
        }
    }

    class WorldStageGoldRewardCalculator : IGoldRewardCalculator
    {
        public int GetStageClearReward(StageKey key, bool isFirst)
        {
            return WorldStageRewardTable.Instance.GetGoldReward(key, isFirst);
        }

        public int GetKillReward(EntityType entType, int lv)
        {
            return KillRewardCalculator.Calculate(entType, lv);
        }
    }

    class DummyGoldRewardCalculator : IGoldRewardCalculator
    {
        public int GetKillReward(EntityType entType, int lv) { return 0; }
        public int GetStageClearReward(StageKey key, bool isFirst) { return 0; }
    }

    public class KillRewardCalculator
    {
        public static int Calculate(EntityType entType, int lv)
        {
            var entry = EntityDataTable.Instance.GetTroop(entType);
            int gold = entry.nRewardGold;
            {
                gold = ApplyMultiplier(gold, lv);
            }

            return gold;
        }

        /// <summary>
        /// Level 0 pays nothing and negative levels pay the base reward unscaled. Above level 1,
        /// each extra level multiplies by 1.2 and the product is truncated, so 10 gold at level 3
        /// gives (int)(10 * 1.44) = 14.
        /// </summary>
        public static int ApplyMultiplier(int reward, int lv)
        {
            if (lv == 0) { return 0; }
            if (lv < 0) { return reward; }

            float multiplier = 1f;
            int newlevel = Mathf.Abs(lv);
            if (newlevel > 1) { multiplier = Mathf.Pow(1.2f, newlevel - 1); }

            return (int)(reward * multiplier);
        }
    }
}
