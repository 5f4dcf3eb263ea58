/*
 * Turns a level and a base stat into a scaled stat. RatioBasedLevelCalculator multiplies per-level
 * ratios cumulatively and extends past its list by repeating the last ratio. The table-based
 * calculators look up a ratio or an absolute value per level through LevelAttributeArray, which
 * clamps the index. LevelCalculatorFactory builds one calculator per EntityType in its static
 * constructor: player and opponent troops get LevelUpSettings ratio lists, and every other type
 * gets a constant calculator. Get returns the stored calculator.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.DataSheets;
using Assets.QuaneRio;
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace Assets.Game.Core
{
    /// <summary>
    /// Stores data shifted by one, so index 1 maps to data[0]. Indexes below 1 give default(T), and
    /// indexes past the end give the last element. For example, with data {5, 7}: [0] gives 0, [1]
    /// gives 5, [2] gives 7 and [9] gives 7.
    /// </summary>
    internal class LevelAttributeArray<T>
    {
        private T[] values;

        public LevelAttributeArray(T[] data)
        {
            values = new T[data.Length + 1];
            Array.Copy(data, 0, values, 1, data.Length);
        }

        public T this[int idx]
        {
            get
            {
                if (idx < 1)
                {
                    return default(T);
                }

                if (idx < values.Length)
                {
                    return values[idx];
                }
                return values[values.Length - 1];
            }
        }
    }


    public class LevelCalculatorFactory
    {
        private static readonly EntityDictionary<ILevelCalculator> table = new EntityDictionary<ILevelCalculator>();
        private static readonly float[] constRatios = { 1f };
        /// <summary>
        /// Static initializers run in textual order, so constRatios must come before this line or
        /// CreateConst would receive null.
        /// </summary>
        private static readonly ILevelCalculator constCalc = CreateConst();
        /// <summary>
        /// Template that CreateExponential copies for each calculator, so each call keeps its own
        /// ratio.
        /// </summary>
        private static float[] expRatioCache = { 1f, 2f, };


        static LevelCalculatorFactory()
        {
            // This runs once, on first use of the factory. LevelUpSettings.Instance must be set by
            // then, or player and opponent types are stored with a null calculator.
            foreach (var entityType in EnumExtensions<EntityType>.All)
            {
                if (entityType.ToString().EndsWith("EndOfEnum"))
                {
                    continue;//not real entity
                }
                var calc = Create(entityType);
                table[entityType] = calc;
            }
        }

        private static ILevelCalculator CreatePlayer()
        {
            if (LevelUpSettings.Instance == null) { return null; }
            var ratios = LevelUpSettings.Instance.playerTroopRatioList;
            if (ratios == null) { return null; }
            return new RatioBasedLevelCalculator(ratios);
        }

        private static ILevelCalculator CreateOpponent()
        {
            if (LevelUpSettings.Instance == null) { return null; }
            var ratios = LevelUpSettings.Instance.opponentTroopRatioList;
            if (ratios == null) { return null; }
            return new RatioBasedLevelCalculator(ratios);
        }

        public static ILevelCalculator CreateConst()
        {
            return new RatioBasedLevelCalculator(constRatios);
        }

        public static ILevelCalculator CreateExponential(float r)
        {
            // For example, r = 1.1 gives ratios {1, 1.1}: level 1 returns 1, level 2 returns 1.1
            // and level 3 returns about 1.21.
            var ratios = (float[])expRatioCache.Clone();
            ratios[1] = r;
            return new RatioBasedLevelCalculator(ratios);
        }


        /// <summary>
        /// A type with no entry triggers a debug-build assertion, and the value returned is
        /// whatever TryGetValue left in calc.
        /// </summary>
        public static ILevelCalculator Get(EntityType type)
        {
            ILevelCalculator calc;
            if (table.TryGetValue(type, out calc))
            { return calc; }
            Debug.Assert(false, "cannot find pre-defined level calc");
            return calc;
        }


        /// <summary>
        /// The player set is checked first, so a type in both sets gets the player calculator.
        /// Types in neither set share the single constCalc.
        /// </summary>
        private static ILevelCalculator Create(EntityType type)
        {
            if (EntityTypeExtensions.PlayerTroopUnitTypeSet.Contains(type))
            {
                return CreatePlayer();
            }
            if (EntityTypeExtensions.OpponentTroopUnitTypeSet.Contains(type))
            {
                return CreateOpponent();
            }
            return constCalc;
        }
    }


    internal class RatioBasedLevelCalculator : ILevelCalculator
    {
        public const int BaseLevel = 1;
        private readonly List<float> accumRatioList = new List<float>(10);
        private float[] ratioList;

        /// <summary>
        /// accumRatioList[n] is the product of ratioList[0..n-1], and slot 0 is a placeholder. The
        /// player list {1, 1.5, 1.334, 1.25, ...} gives [0, 1, 1.5, 2.001, 2.50125, ...].
        /// </summary>
        public RatioBasedLevelCalculator(float[] ratioList)
        {
            this.ratioList = ratioList;
            accumRatioList.Add(0f);//to adhere to [idx-1]
            var accum = 1f;
            for (int i = 0; i < ratioList.Length; ++i)
            {
                accum *= ratioList[i];
                accumRatioList.Add(accum);
            }
        }


        /// <summary>
        /// A level of 0 or below returns 1. Beyond the cached range, each new level multiplies the
        /// previous entry by the last ratio and is cached. With constRatios {1}, every level
        /// returns 1.
        /// </summary>
        public float GetRatio(int level)
        {
            if (level <= 0) { return 1f; }
            if (level < accumRatioList.Count)
            {
                return accumRatioList[level];
            }

            while (accumRatioList.Count <= level)//generate new value
            {
                var last = accumRatioList[accumRatioList.Count - 1];
                last *= ratioList[ratioList.Length - 1];
                accumRatioList.Add(last);
            }
            return accumRatioList[level];
        }

        /// <summary>
        /// The result is truncated toward zero: level 2 of the player list with base 100 gives
        /// (int)(1.5 * 100) = 150.
        /// </summary>
        public int CalcStatus(int level, int baseval)
        {
            var increasing = GetRatio(level);
            var val = (int) (increasing*baseval);
            return val;
        }
    }


    internal class TableRatioBasedLevelCalculator : ILevelCalculator
    {
        private LevelAttributeArray<float> values;

        public TableRatioBasedLevelCalculator(float[] ratioList)
        {
            values = new LevelAttributeArray<float>(ratioList);
        }

        public int CalcStatus(int level, int baseval)
        {
            float increasing = GetRatio(level);
            var val = (int)(increasing * baseval);
            return val;
        }

        /// <summary>
        /// Unlike the ratio-based calculator, this takes the table entry for the level itself, not
        /// a running product.
        /// </summary>
        public float GetRatio(int level)
        {
            if(level <= 0) { return 1f; }
            return values[level];
        }
    }


    internal class TableValueBasedLevelCalculator : ILevelCalculator
    {
        LevelAttributeArray<int> values;

        public TableValueBasedLevelCalculator(int[] values)
        {
            this.values = new LevelAttributeArray<int>(values);
        }

        /// <summary>
        /// Returns the table value instead of scaling baseval. baseval is returned only for a level
        /// of 0 or below.
        /// </summary>
        public int CalcStatus(int level, int baseval)
        {
            if (level <= 0) { return baseval; }

            return values[level];
        }

        public float GetRatio(int level)
        {
            throw new NotImplementedException();
        }
    }
}
