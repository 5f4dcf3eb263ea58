/*
 * Converts a resource level table into per-level accumulator settings for food or mana, indexed by
 * level number. The constructor counts the leading rows that define the resource, then stores each
 * converted row at the slot named by its nLevel. Slot 0 is left for level numbering, so MaxLevel
 * is the array length minus one. Food and Mana are static slots for shared instances.
 */
using System;
using Assets.Game.DataSheets;
using Assets.Game.Decks;
using UnityEngine;

namespace Assets.Game.Core
{
    [Serializable]
    public class ResourceLevels
    {
        public static ResourceLevels Food;
        public static ResourceLevels Mana;

        [UnityEngine.SerializeField]
        private ResourceAccumulatorSettings[] levels;

        public ResourceLevels(ResourceLevelList list, ResourceType resType)
        {
            var entries = list.GetArray();
            // The first maxLevel rows are converted in order, and each one's nLevel must lie
            // within 0..maxLevel.
            var maxLevel = ReadMaxLevelFromData(entries, resType);
            levels = new ResourceAccumulatorSettings[maxLevel + 1];
            for (int i = 0; i < maxLevel; ++i)
            {
                var e = entries[i];
                switch (resType)
                {
                    case ResourceType.Food:
                        levels[e.nLevel] = ConvertToFood(e);
                        break;
                    case ResourceType.Mana:
                        levels[e.nLevel] = ConvertToMana(e);
                        break;
                }
            }
        }

        /// <summary>
        /// Counts rows up to the first one, from index 1 on, whose total is zero; row 0 is never
        /// tested. For example, totals {10, 20, 0, 30} give 2, and a table with no zero gives
        /// data.Length.
        /// </summary>
        private int ReadMaxLevelFromData(ResourceLevelDataEntry[] data, ResourceType resType)
        {
            for (int i = 1; i < data.Length; ++i)
            {
                var nextLevel = i + 1;
                var e = data[i];
                var noneExist = GetResourceTotal(e, resType) == 0;
                if (noneExist)
                {
                    return nextLevel - 1;
                }
            }

            return data.Length;
        }

        /// <summary>
        /// Valid levels run from 1 to MaxLevel. The assertions log but do not stop execution.
        /// </summary>
        public ResourceAccumulatorSettings this[int lv]
        {
            get
            {
                Debug.Assert(lv > 0, "invalid level");
                Debug.Assert(lv <= levels.Length, "level overflow");

                return levels[lv];
            }
        }

        public int MaxLevel { get { return levels.Length - 1; } }

        private ResourceAccumulatorSettings Convert(ResourceLevelDataEntry entry, ResourceType resType)
        {
            switch (resType)
            {
                case ResourceType.Food:
                    return ConvertToFood(entry);
                case ResourceType.Mana:
                    return ConvertToMana(entry);
                default:
                    throw new NotImplementedException("unknown resource type : " + resType);
            }
        }

        /// <summary>
        /// Maps one row's food columns. Recovery is passed through as milliseconds, unchanged.
        /// </summary>
        private ResourceAccumulatorSettings ConvertToFood(ResourceLevelDataEntry entry)
        {
            return new ResourceAccumulatorSettings
            {
                Initial = entry.nFoodInitial,
                Max = entry.nFoodTotal,
                RecoveryMilliseconds = entry.nFoodRecovery,
                UpgradeCost = entry.nFoodUpgradeCost,
            };
        }

        private ResourceAccumulatorSettings ConvertToMana(ResourceLevelDataEntry entry)
        {
            return new ResourceAccumulatorSettings
            {
                Initial = entry.nManaInitial,
                Max = entry.nManaTotal,
                RecoveryMilliseconds = entry.nManaRecovery,
                UpgradeCost = entry.nManaUpgradeCost,
            };
        }

        /// <summary>
        /// Other resource types throw, so construction supports only Food and Mana.
        /// </summary>
        private int GetResourceTotal(ResourceLevelDataEntry entry, ResourceType resType)
        {
            switch (resType)
            {
                case ResourceType.Food:
                    return entry.nFoodTotal;
                case ResourceType.Mana:
                    return entry.nManaTotal;
                default:
                    throw new NotImplementedException("unknown resource type : " + resType);
            }
        }
    }
}
