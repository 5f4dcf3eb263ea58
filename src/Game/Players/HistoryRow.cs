/*
 * One stage's history entry: name, clear and play counts, and three star flags, exposed as XML
 * attributes. Every setter marks the owning model dirty when the value actually changes and a
 * model is attached. The model reference is not serialized and is set through SetModel.
 */
using Assets.Game.Stages;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Game.Players
{
    [Serializable]
    public class HistoryRow : IPlayDatabaseRow
    {
        public class NameComparerImpl : IComparer<HistoryRow>
        {
            public int Compare(HistoryRow x, HistoryRow y)
            {
                // Orders rows by name with string.CompareTo, which uses culture-sensitive
                // comparison.
                return x._name.CompareTo(y._name);
            }
        }
        public static readonly NameComparerImpl NameComparer = new NameComparerImpl();

        [SerializeField]
        private string _name;

        [SerializeField]
        private int _clearCount;

        [SerializeField]
        private int _playCount;

        [SerializeField]
        private bool _star1_condition;

        [SerializeField]
        private bool _star2_condition;

        [SerializeField]
        private bool _star3_condition;

        [NonSerialized]
        private HistoryModel model;

        [XmlAttribute("name")]
        public string Name
        {
            get { return this._name; }

            set
            {
                // The model is marked dirty only on a real change, but the value is assigned
                // either way.
                if (this._name != value)
                {
                    if (this.model != null)
                        this.model.Dirty = true;
                }

                this._name = value;
            }
        }
        public StageKey StageKey
        {
            // The key is parsed from the name on every read, not stored.
            get { return StageKey.FromName(this.Name); }
        }

        [XmlAttribute("clear-count")]
        public int ClearCount
        {
            get { return this._clearCount; }
            set
            {
                if (this._clearCount != value)
                {
                    if (this.model != null)
                        this.model.Dirty = true;
                }

                this._clearCount = value;
            }
        }

        [XmlAttribute("play-count")]
        public int PlayCount
        {
            get { return this._playCount; }
            set
            {
                if (this._playCount != value)
                {
                    if (this.model != null)
                        this.model.Dirty = true;
                }

                this._playCount = value;
            }
        }

        public int StarCount
        {
            // Counts the flags that are set, from 0 to 3.
            get
            {
                int cnt = 0;
                if (this._star1_condition)
                    cnt++;
                if (this._star2_condition)
                    cnt++;
                if (this._star3_condition)
                    cnt++;
                return cnt;
            }
        }

        [XmlAttribute("star1-condition")]
        public bool Star1_Condition
        {
            get { return this._star1_condition; }
            set
            {
                if (this._star1_condition != value)
                {
                    if (this.model != null)
                        this.model.Dirty = true;
                }

                this._star1_condition = value;
            }
        }

        [XmlAttribute("star2-condition")]
        public bool Star2_Condition
        {
            get { return this._star2_condition; }
            set
            {
                if (this._star2_condition != value)
                {
                    if (this.model != null)
                        this.model.Dirty = true;
                }

                this._star2_condition = value;
            }
        }

        [XmlAttribute("star3-condition")]
        public bool Star3_Condition
        {
            get { return this._star3_condition; }
            set
            {
                if (this._star3_condition != value)
                {
                    if (this.model != null)
                        this.model.Dirty = true;
                }

                this._star3_condition = value;
            }
        }

        /// <summary>
        /// A row counts as cleared or played from the first clear or play on.
        /// </summary>
        public bool IsCleared { get { return this.ClearCount >= 1; } }
        public bool IsPlayed { get { return this.PlayCount >= 1; } }

        internal void Reset()
        {
            // Goes through the property setters, so a reset of a non-empty row marks the model
            // dirty.
            this.ClearCount = 0;
            this.PlayCount = 0;
            this.Star3_Condition = this.Star2_Condition = this.Star1_Condition = false;
        }

        internal void IncreaseClearCount()
        {
            ClearCount++;
            // Logs the old and new value, derived from the count after the increment.
            Debug.LogFormat("'{0}' clear count : {1} -> {2}", _name, ClearCount - 1, ClearCount);
        }

        internal void IncreasePlayCount()
        {
            PlayCount++;
            Debug.LogFormat("'{0}' play count : {1} -> {2}", _name, PlayCount - 1, PlayCount);
        }

        public bool Validate(out string err)
        {
            // Checks run in order: clear count, play count, then name. The first failure sets err
            // and returns false, and success sets err to null.
            if (this.ClearCount < 0)
            {
                err = string.Format("invalid clearCount : {0}", this.ClearCount);
                return false;
            }

            if (this.PlayCount < 0)
            {
                err = string.Format("invalid playCount : {0}", this.PlayCount);
                return false;
            }

            if (this.Name == string.Empty)
            {
                err = string.Format("empty name");
                return false;
            }

            err = null;
            return true;
        }

        public void SetModel(object model)
        {
            // An object that is not a HistoryModel leaves model null, which turns off dirty
            // marking.
            this.model = model as HistoryModel;
        }
    }
}
