/*
 * Keeps per-stage play records in three XML-serialized lists, one each for world, challenge and
 * extra stages. Rows are found by binary search using a name comparer that each subclass supplies.
 * That search works only while every list stays sorted by the comparer, so OnLoad sorts all three
 * lists after loading and GetOrCreate re-sorts after appending a row. Lookups by name pick the
 * list from the category StageKey parses out of the name, while lookups by StageKey use the key's
 * own category.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Assets.QuaneRio.Storages;
using Assets.Game.Stages;
using UnityEngine;

namespace Assets.Game.Players
{
    [Serializable]
    public abstract class BaseStagePlayDatabase<TRow> : IPersistentModel where TRow : class, IPlayDatabaseRow, new()
    {
        [XmlArray("world-stage-rows"), XmlArrayItem("row")]
        public List<TRow> worldStageRows = new List<TRow>();

        [XmlArray("challenge-stage-rows"), XmlArrayItem("row")]
        public List<TRow> challengeStageRows = new List<TRow>();

        [XmlArray("dev-stage-rows"), XmlArrayItem("row")]
        public List<TRow> devStageRows = new List<TRow>();

        /// <summary>
        /// Reused probe for every binary search. Only its Name is set before each search, so the
        /// subclass comparer has to order rows by name alone.
        /// </summary>
        private readonly TRow blankRowForNameSearch = new TRow();

        protected abstract IComparer<TRow> GetNameComparer();

        #region public

        /// <summary>
        /// Returns the world-stage rows from the first to the last one whose name falls between the
        /// names of stage 1 and stage 99 of the given world. This is a contiguous run only because
        /// the list is kept sorted. For example, matches at indices 3 and 7 give a five-row array
        /// copied from indices 3 through 7, and no match returns the shared empty array.
        /// </summary>
        public TRow[] GetWorldStageRows(int worldNum)
        {
            // The predicator is a single static instance, so its world number is set before each
            // search.
            worldStagePredicator.worldNum = worldNum;

            var firstidx = worldStageRows.FindIndex(worldStagePredicator.Predicate);
            var lastidx = worldStageRows.FindLastIndex(worldStagePredicator.Predicate);

            if(firstidx == -1 && lastidx == -1)
            {
                return emptyRows;
            }

            var len = lastidx - firstidx + 1;

            var rows = new TRow[len];

            for (int i = firstidx; i <= lastidx; i++)
            {
                rows[i - firstidx] = worldStageRows[i];
            }

            return rows;
        }

        /// <summary>
        /// Concatenates world, then challenge, then extra rows, and Validate reports row indexes in
        /// this combined order.
        /// </summary>
        public TRow[] GetAllRows()
        {
            var rows = new TRow[worldStageRows.Count + challengeStageRows.Count + devStageRows.Count];

            int rowsidx = 0;
            for (int i = 0; i < worldStageRows.Count; i++)
            {
                rows[rowsidx] = worldStageRows[i];
                rowsidx += 1;
            }

            for (int i = 0; i < challengeStageRows.Count; i++)
            {
                rows[rowsidx] = challengeStageRows[i];
                rowsidx += 1;
            }
            for (int i = 0; i < devStageRows.Count; i++)
            {
                rows[rowsidx] = devStageRows[i];
                rowsidx += 1;
            }

            return rows;
        }


        public TRow GetOrCreate(StageKey key)
        {
            return GetOrCreate(key.StageName);
        }

        /// <summary>
        /// The name must be non-empty, and its parsed category chooses which list is searched or
        /// extended.
        /// </summary>
        TRow GetOrCreate(string name)
        {
            Debug.Assert(name.Length > 0);

            var found_rows = SelectRows(name);
            return GetOrCreateFromRows(name, found_rows);
        }

        TRow Get(string name)
        {
            Debug.Assert(name.Length > 0);

            var found_rows = SelectRows(name);
            return GetFromRows(name, found_rows);
        }

        /// <summary>
        /// An unknown category trips the assertion and returns null.
        /// </summary>
        public TRow Get(StageKey key)
        {
            switch (key.StageCategory)
            {
                case StageKey.Category.WorldStage:
                    return GetFromRows(key.StageName, worldStageRows);

                case StageKey.Category.Challenge:
                    return GetFromRows(key.StageName, challengeStageRows);

                case StageKey.Category.Extra:
                    return GetFromRows(key.StageName, devStageRows);
            }

            Debug.Assert(false, "Unknown stage category");
            return null;
        }

        /// <summary>
        /// An empty name returns false before any category parsing.
        /// </summary>
        public bool Exists(string name)
        {
            if (name.Length == 0) return false;

            var found_rows = SelectRows(name);
            return ExistsFromRows(name, found_rows);
        }

        public bool Exists(StageKey key)
        {
            switch (key.StageCategory)
            {
                case StageKey.Category.WorldStage:
                    return ExistsFromRows(key.StageName, worldStageRows);

                case StageKey.Category.Challenge:
                    return ExistsFromRows(key.StageName, challengeStageRows);

                case StageKey.Category.Extra:
                    return ExistsFromRows(key.StageName, devStageRows);
            }

            Debug.Assert(false, "Unknown stage category");
            return false;
        }

        #endregion


        #region implementation

        List<TRow> SelectRows(string name)
        {
            switch (StageKey.FromName(name).StageCategory)
            {
                case StageKey.Category.Challenge:
                    return challengeStageRows;

                case StageKey.Category.WorldStage:
                    return worldStageRows;

                case StageKey.Category.Extra:
                    return devStageRows;
            }

            Debug.Assert(false, "unknown stage category");
            return null;
        }

        /// <summary>
        /// BinarySearch returns a non-negative index only for a match, and the result is meaningful
        /// only on a list sorted with the same comparer.
        /// </summary>
        bool ExistsFromRows(string name, List<TRow> rows)
        {
            blankRowForNameSearch.Name = name;
            var idx = rows.BinarySearch(blankRowForNameSearch, GetNameComparer());
            return idx >= 0;
        }

        TRow GetFromRows(string name, List<TRow> rows)
        {
            blankRowForNameSearch.Name = name;
            var idx = rows.BinarySearch(blankRowForNameSearch, GetNameComparer());
            if (idx >= 0)
            {
                return rows[idx];
            }
            return null;
        }

        /// <summary>
        /// A missing row is created with this database as its model and appended, the database is
        /// marked Dirty, and the list is re-sorted so later binary searches still find every row.
        /// </summary>
        TRow GetOrCreateFromRows(string name, List<TRow> rows)
        {
            var old = GetFromRows(name, rows);

            if (old != null)
            {
                return old;
            }

            var newrow = new TRow { Name = name };
            newrow.SetModel(this);

            rows.Add(newrow);
            Dirty = true;
            rows.Sort(GetNameComparer());
            return newrow;
        }
        #endregion


        #region IPersistentModel

        public virtual void FillDefaultValue()
        {
        }

        public virtual void OnLoad()
        {
            // All three lists are sorted here, so binary searches do not depend on the saved
            // order.
            SortRows();

            // Each row loaded from storage gets its back-reference to this database here.
            var rows = GetAllRows();
            foreach (var row in rows)
            {
                row.SetModel(this);
            }

            string msg;

            if (!Validate(out msg))
            {
                Debug.LogError(msg);
            }
        }

        /// <summary>
        /// Checks in two passes: first that no name appears twice across all three lists, then each
        /// row's own validation. It returns the first failure message, or null on success.
        /// </summary>
        public bool Validate(out string err)
        {
            HashSet<string> nameSet = new HashSet<string>();

            var rows = GetAllRows();

            foreach (var row in rows)
            {
                var name = row.Name;

                if (nameSet.Contains(name))
                {
                    err = string.Format("Duplicated name exist : '{0}'", name);
                    return false;
                }

                nameSet.Add(name);
            }

            for (int i = 0; i < rows.Length; i++)
            {
                var row = rows[i];
                string message;

                if (!row.Validate(out message))
                {
                    err = string.Format("row idx={0}, name={1}, msg={2}", i, row.Name, message);
                    return false;
                }
            }

            err = null;
            return true;
        }

        /// <summary>
        /// Returns false for any other type. Otherwise it clears the three lists, refills them with
        /// references to the other model's row objects, and marks the database Dirty.
        /// </summary>
        public bool OverWrite(IPersistentModel o)
        {
            var arg = (o as BaseStagePlayDatabase<TRow>);

            if (arg == null) return false;

            worldStageRows.Clear();
            worldStageRows.AddRange(arg.worldStageRows);

            challengeStageRows.Clear();
            challengeStageRows.AddRange(arg.challengeStageRows);

            devStageRows.Clear();
            devStageRows.AddRange(arg.devStageRows);


            Dirty = true;

            return true;
        }


        void SortRows()
        {
            var cmp = GetNameComparer();
            worldStageRows.Sort(cmp);
            challengeStageRows.Sort(cmp);
            devStageRows.Sort(cmp);
        }


        /// <summary>
        /// Tests whether a row's name sorts between the names of stage 1 and stage 99 of worldNum,
        /// inclusive, using string.CompareTo.
        /// </summary>
        private class WorldStagePredicator
        {
            public int worldNum;

            public bool Predicate(TRow r)
            {
                var prefix = StageKey.FromWorldStageNum(worldNum, 1).StageName;
                var suffix = StageKey.FromWorldStageNum(worldNum, 99).StageName;
                var current = r.Name;

                var greater_than_prefix = prefix.CompareTo(current) <= 0;
                var less_than_suffix = current.CompareTo(suffix) <= 0;

                return greater_than_prefix && less_than_suffix;
            }
        }

        [XmlIgnore]
        public bool Dirty
        {
            get { return dirty;}
            set { dirty = value; }
        }

        private bool dirty;

        private static readonly WorldStagePredicator worldStagePredicator = new WorldStagePredicator();

        /// <summary>
        /// Shared zero-length result, so callers receive the same array whenever nothing matches.
        /// </summary>
        private static readonly TRow[] emptyRows = new TRow[0];

        #endregion
    }


    public class EmptyCombatHistoryException : Exception
    {
    }
}
