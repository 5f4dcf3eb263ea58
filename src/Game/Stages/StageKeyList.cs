/*
 * Keeps the sorted stage keys of the normal and extra stage lists, built from StageMappingTable
 * file names. It answers lookups for one world's keys, the last key, the key after a given one,
 * and a key's index. The searches use shared static predicate objects: each call first sets the
 * object's field, then runs a FindIndex over the list, so the field must be set just before every
 * search.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Stages
{
	/// <summary>
	/// The stage name becomes the exception message.
	/// </summary>
	public class InvalidStageNameException : System.Exception
	{
		public InvalidStageNameException(string stagename): base(stagename)
        {
        }
    }

    class EqualStageKeyPredicator
    {
        public StageKey key;
        public bool Predicate(StageKey k)
        {
            return key == k;
        }
    }

    public class StageKeyList 
    {
		/// <summary>
		/// Matches keys from FromWorldStageNum(worldNum, 1) through FromWorldStageNum(worldNum, 99)
		/// inclusive, using StageKey.CompareTo. Stage numbers above 99 fall outside the range.
		/// </summary>
		private class WorldPredicator
		{
			public int worldNum;
            public bool Predicate(StageKey key)
            {
                StageKey min_key = StageKey.FromWorldStageNum(worldNum, 1);
                StageKey max_key = StageKey.FromWorldStageNum(worldNum, 99);

				bool is_over_min = min_key.CompareTo(key) <= 0;
				bool is_under_max = key.CompareTo(max_key) <= 0;
                return is_over_min && is_under_max;
            }
        }

        /// <summary>
        /// This nested class hides the namespace-level class of the same name inside StageKeyList;
        /// it matches keys using StageKey equality.
        /// </summary>
        class EqualStageKeyPredicator
        {
            public StageKey key;
            public bool Predicate(StageKey k)
            {
                return key == k;
            }
        }

		/// <summary>
		/// Static fields initialize in textual order, so these two lists are built before the
		/// predicates and emptyKeys exist. That works only because SetAsWorldStage and SetAsExtra
		/// use none of them.
		/// </summary>
		public static readonly StageKeyList WorldStage = new StageKeyList().SetAsWorldStage();
		public static readonly StageKeyList Extra = new StageKeyList().SetAsExtra();

		private static readonly WorldPredicator worldPredicator = new WorldPredicator();
        private static readonly EqualStageKeyPredicator equalPredicator = new EqualStageKeyPredicator();
        private static readonly StageKey[] emptyKeys = new StageKey[0];

		// ------------------------------------

		private readonly List<StageKey> keys;

		public StageKeyList()
        {
            keys = new List<StageKey>();
        }

        /// <summary>
        /// Rebuilds the list from the normal table's file names, parsing each with
        /// StageKey.FromName. Sorting with StageKey.Compararer is what keeps one world's keys
        /// contiguous for GetWorldStageKeys. It returns this so the static initializer can chain
        /// the call.
        /// </summary>
        public StageKeyList SetAsWorldStage()
        {
            var table = StageMappingTable.Normal;
            var fileLists = table.FileNames;

            keys.Clear();

            foreach (var name in fileLists)
            {
                StageKey key = StageKey.FromName(name);
                keys.Add(key);
            }

            keys.Sort(StageKey.Compararer);
			return this;
        }

        /// <summary>
        /// Same as SetAsWorldStage but reads the extra table. It is private, so only the static
        /// Extra list uses it.
        /// </summary>
        private StageKeyList SetAsExtra()
        {
            var table = StageMappingTable.Extra;
            var fileLists = table.FileNames;

            keys.Clear();

            foreach (var name in fileLists)
            {
                StageKey key = StageKey.FromName(name);
                keys.Add(key);
            }

            keys.Sort(StageKey.Compararer);
            return this;
        }

        /// <summary>
        /// Returns the list itself, in sorted order, typed as IEnumerable.
        /// </summary>
        public IEnumerable<StageKey> Keys
        {
            get
            {
                return keys;
            }
        }
        
        /// <summary>
        /// Copies the range between the first and last key of the world. With keys 1-1, 1-2, 2-1,
        /// 2-2, 2-3 and worldNum 2, start is 2 and end is 4, giving three keys. Because the list is
        /// sorted, every key in between belongs to that world.
        /// </summary>
        public StageKey[] GetWorldStageKeys(int worldNum)
        {
            worldPredicator.worldNum = worldNum;

            int find_start = keys.FindIndex(worldPredicator.Predicate);
            int find_end = keys.FindLastIndex(worldPredicator.Predicate);

            // Both searches fail together, and the shared empty array is returned then.
            if (find_start == -1 && find_end == -1)
            {
                return emptyKeys;
            }

            int length = find_end - find_start + 1;
            var ret_arr = new StageKey[length];

            for (int i = find_start; i <= find_end; i++)
            {
                ret_arr[i - find_start] = keys[i];
			}
            return ret_arr;
        }

        /// <summary>
        /// The highest key in sort order. On an empty list the assert fires where assertions are
        /// enabled, and the indexer then throws ArgumentOutOfRangeException.
        /// </summary>
        public StageKey GetLastWorldStageKey()
        {
			Debug.Assert(keys.Count > 0, "설마 스테이지가 아무것도 없겠어?");
			return keys[keys.Count - 1];
        }

        public bool Contains(StageKey o)
        {
            return keys.Contains(o);
        }

        /// <summary>
        /// A key not in the list is returned unchanged. The last key also maps to itself, so
        /// callers cannot tell the end from a real advance by the result alone.
        /// </summary>
        public StageKey GetNextKey(StageKey curr)
        {
            equalPredicator.key = curr;
            int find = keys.FindIndex(equalPredicator.Predicate);

            if(find == -1)
            {
                return curr;
            }

            else if(find == keys.Count - 1)
            {
                return GetLastWorldStageKey();
			}

            else
            {
                return keys[find + 1];
            }
        }

		/// <summary>
		/// An unknown key gives 0, the same as the first key.
		/// </summary>
		public int GetIndex(StageKey curr)
		{
			equalPredicator.key = curr;
			int find = keys.FindIndex(equalPredicator.Predicate);

			if (find == -1)
			{
                return 0;
			}

			return find;
		}
	}
}
