/*
 * Identifies a stage by a category plus zero-based world and stage indices, or by a free-form name
 * for Extra stages. Keys are built from indices, from a numeric code (world number times 100 plus
 * stage number) or by parsing a name. StageName turns a key back into a name, so world and
 * challenge names round-trip through FromName. Equality compares all four serialized fields, and
 * ordering goes by category, then code, then name. Derived numbers use one-based values, one above
 * the stored indices.
 */
namespace Assets.Game.Stages
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using UnityEngine;

    [Serializable]
    public partial struct StageKey : IComparable<StageKey>
    {
        /// <summary>
        /// Multiplier that splits a code into world and stage numbers, so the stage number lives in
        /// the code's last two digits.
        /// </summary>
        public const int StageSpare = 100;

        /// <summary>
        /// Used only by WorldStageNumber to count stages across worlds.
        /// </summary>
        public const int MAX_STAGE_NUM_PER_WORLD = 8;

        /// <summary>
        /// WorldStage is 0, so it sorts first in CompareTo and is the value an unset field holds.
        /// </summary>
        [Flags]
        public enum Category
        {
            WorldStage = 0,
            Challenge = 1,
            Extra = 2
        }

        [SerializeField]
        private int worldIndex;

        [SerializeField]
        private int stageIndex;

        [SerializeField]
        private Category category;

        /// <summary>
        /// Set from a name only for Extra keys; the index-based constructors store an empty string.
        /// </summary>
        [SerializeField]
        private string devname;

        public StageKey(Category category, int worldIdx, int stageIdx)
        {
            this.category = category;
            worldIndex = worldIdx;
            stageIndex = stageIdx;
            devname = string.Empty;
        }

        /// <summary>
        /// Code 203 gives world 2, stage 3 and stored indices 1 and 2. A challenge code of 5 gives
        /// world 0, stage 5, so worldIndex is -1.
        /// </summary>
        public StageKey(Category category, int code)
        {
            this.category = category;
            var worldNum = code / StageSpare;
            var stageNum = code % StageSpare;
            worldIndex = worldNum - 1;
            stageIndex = stageNum - 1;
            devname = string.Empty;
        }

        /// <summary>
        /// World 0, stage 0 stores indices -1 and -1, giving Code 0 and the name Normal_0000.
        /// </summary>
        public static readonly StageKey None = FromWorldStageNum(0, 0);
        /// <summary>
        /// World 1, stage 1: indices 0 and 0, Code 101, name Normal_0101.
        /// </summary>
        public static readonly StageKey TutorialKey = CreateTutorialKey();

        /// <summary>
        /// Any prefix is allowed, but exactly four digits must follow Normal_ at the end; the
        /// challenge pattern accepts one or more digits.
        /// </summary>
        private static readonly Regex WorldStageRegex = new Regex("^.*Normal_\\d{4}$");
        private static readonly Regex ChallengeRegex = new Regex("^.*Challenge_\\d+$");

        /// <summary>
        /// Extra keys keep both indices at 0, so every one has Code 101 and they differ only by
        /// devname.
        /// </summary>
        public StageKey(string devname)
        {
            category = Category.Extra;
            worldIndex = 0;
            stageIndex = 0;
            this.devname = devname;
        }

        public static bool IsWorldStageName(string name)
        {
            var m = WorldStageRegex.Match(name);
            return m.Success;
        }

        public static bool IsChallengeName(string name)
        {
            var m = ChallengeRegex.Match(name);
            return m.Success;
        }

        public int WorldIndex
        {
            get { return worldIndex; }
        }

        public int StageIndex
        {
            get { return stageIndex; }
        }

        public int WorldNum
        {
            get { return WorldIndex + 1; }
        }

        public int StageNum
        {
            get { return StageIndex + 1; }
        }

        public int Code
        {
            get { return WorldNum * StageSpare + StageNum; }
        }

        /// <summary>
        /// World 2, stage 3 gives (1 * 8) + 3 = 11.
        /// </summary>
        public int WorldStageNumber
        {
            get { return (WorldIndex * MAX_STAGE_NUM_PER_WORLD) + StageNum; }
        }

        public StageKey.Category StageCategory
        {
            get { return category; }
        }

        public static StageKey FromChallengeNum(int num)
        {
            return new StageKey(Category.Challenge, num);
        }

        private static StageKey CreateTutorialKey()
        {
            return StageKey.FromWorldStageNum(1, 1);
        }

        /// <summary>
        /// Tries the challenge pattern, then the world pattern, then falls back to an Extra key, so
        /// any name yields a key; the exceptions only steer the fallback.
        /// </summary>
        public static StageKey FromName(string name)
        {
            try
            {
                return FromChallengeName(name);
            }
            catch (InvalidStageNameException)
            {
                // ignored
            }

            try
            {
                return FromStageName(name);
            }
            catch (InvalidStageNameException)
            {
                // ignored
            }

            return FromDevName(name);
        }

        private static StageKey FromChallengeName(string name)
        {
            var m = ChallengeRegex.Match(name);
            if (!m.Success)
            {
                throw new InvalidStageNameException(name);
            }
            // Takes the text after the last underscore, which the pattern guarantees is all
            // digits.
            var ss = name.Split('_');
            var numString = ss[ss.Length - 1];
            var num = Int32.Parse(numString);
            return FromChallengeNum(num);
        }

        private static StageKey FromStageName(string name)
        {
            var m = WorldStageRegex.Match(name);
            if (!m.Success)
            {
                throw new InvalidStageNameException(name);
            }
            var ss = name.Split('_');

            var numstr = ss[ss.Length - 1];

            var num = Int32.Parse(numstr);

            // Normal_0203 parses to 203, a code and not a running stage number, giving world 2,
            // stage 3.
            return new StageKey(Category.WorldStage, num);
        }

        private static StageKey FromDevName(string name)
        {
            return new StageKey(name);
        }

        public static StageKey FromWorldStageNum(int world, int stage)
        {
            return new StageKey(Category.WorldStage, world - 1, stage - 1);
        }

        public int CompareTo(StageKey other)
        {
            // Categories order by enum value: WorldStage, then Challenge, then Extra.
            int c = StageCategory.CompareTo(other.StageCategory);
            if (c != 0)
            {
                return c;
            }

            int c2 = Code.CompareTo(other.Code);
            if (c2 != 0)
            {
                return c2;
            }

            // Reached mostly for Extra keys, which all share one code.
            int c3 = StageName.CompareTo(other.StageName);
            return c3;
        }

        public static readonly IComparer<StageKey> Compararer = new CodeComparerImpl();

        /// <summary>
        /// Wraps CompareTo so the ordering can be passed where an IComparer is expected, such as a
        /// sort.
        /// </summary>
        private class CodeComparerImpl : IComparer<StageKey>
        {
            public int Compare(StageKey x, StageKey y)
            {
                return x.CompareTo(y);
            }
        }

        public string ShortName
        {
            get
            {
                switch (category)
                {
                    case Category.WorldStage:
                        return string.Format("{0}-{1}", WorldNum, StageNum);
                    case Category.Challenge:
                        // A challenge parsed from Challenge_0005 shows as C5, since its number
                        // sits in the stage part of the code.
                        return "C" + StageNum;
                    default:
                        return Code.ToString();
                }
            }
        }

        public string StageName
        {
            get
            {
                switch (category)
                {
                    case Category.WorldStage:
                        return string.Format("Normal_{0:0000}", Code);
                    case Category.Challenge:
                        // Pads the code to four digits, so a key parsed from Challenge_5 reads
                        // back as Challenge_0005.
                        return string.Format("Challenge_{0:0000}", Code);
                    case Category.Extra:
                        return devname;
                    default:
                        return string.Format("Unknown_{0:0000}", Code);
                }
            }
        }

        public static bool operator ==(StageKey a, StageKey b)
        {
            return a.worldIndex == b.worldIndex &&
                   a.stageIndex == b.stageIndex &&
                   a.category == b.category &&
                   a.devname == b.devname;
        }

        public static bool operator !=(StageKey a, StageKey b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // XORs the same fields that == compares, so equal keys hash alike.
            return worldIndex ^ stageIndex ^ (int) category ^ devname.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            var key = (StageKey) obj;
            // Defers to ==, so Equals and the operators agree.
            return (this == key);
        }

        public override string ToString()
        {
            return StageName;
        }
    }
}
