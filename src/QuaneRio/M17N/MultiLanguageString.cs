/*
 * Stores one string per LanguageType in an array indexed by the enum's integer value, with English
 * as the fallback for empty slots. Fill copies eight language columns from a data-sheet row and
 * then turns escaped newlines into real ones. ToString reads the slot for
 * LanguageSelector.Current.
 */
using Assets.Game.DataSheets;
using System;
using UnityEngine;

namespace Assets.QuaneRio.M17N
{
    [Serializable]
    public class MultiLanguageString
    {
        [SerializeField] readonly string[] data;

        static MultiLanguageString()
        {
            // Empty is one shared instance, so writing through its indexer changes it for every
            // holder.
            Empty = new MultiLanguageString();
        }

        public MultiLanguageString()
        {
            // Every slot starts as string.Empty rather than null, so the getter's fallback and
            // ReplaceNewLine can read any slot.
            data = new string[EnumExtensions<LanguageType>.TotalCount];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = string.Empty;
            }
        }

        public static MultiLanguageString Empty
        {
            get;
            private set;
        }

        public string this[LanguageType lang]
        {
            get
            {
                var i = (int)lang;
                var result = data[i];
                // Only an exactly empty string falls back to English. A whitespace string is
                // returned as it is, and if English is empty too the result is empty.
                if(result == string.Empty)
                {
                    var defaultLang = LanguageType.English;
                    result = data[(int)defaultLang];
                }
                return result;
            }
            set
            {
                Debug.Assert(value != null);
                var i = (int)lang;
                data[i] = value;
            }
        }

        public override string ToString()
        {
            var lang = LanguageSelector.Current;
            return this[lang];
        }

        public void Fill(StageHintDataEntry entry)
        {
            this[LanguageType.English] = entry.sEn;

            this[LanguageType.Korean] = entry.sKo;

            this[LanguageType.Spanish] = entry.sEs;

            this[LanguageType.Chinese] = entry.sZh;

            this[LanguageType.German] = entry.sDe;

            this[LanguageType.French] = entry.sFr;

            this[LanguageType.Russian] = entry.sRu;

            this[LanguageType.Japanese] = entry.sJa;

            ReplaceNewLine();
        }

        public void Fill(MultiLanguageDataEntry entry)
        {
            this[LanguageType.English] = entry.sEn;

            this[LanguageType.Korean] = entry.sKo;

            this[LanguageType.Spanish] = entry.sEs;

            this[LanguageType.Chinese] = entry.sZh;

            this[LanguageType.German] = entry.sDe;

            this[LanguageType.French] = entry.sFr;

            this[LanguageType.Russian] = entry.sRu;

            this[LanguageType.Japanese] = entry.sJa;

            ReplaceNewLine();
        }

        /// <summary>
        /// Turns the two-character sequence backslash-n, as typed in sheet text, into a real line
        /// break in every slot, so a cell "A\nB" becomes two lines.
        /// </summary>
        private void ReplaceNewLine()
        {
            for(int i = 0; i < data.Length; ++i)
            {
                string origin = data[i];

                origin = origin.Replace("\\n", "\n");

                data[i] = origin;
            }
        }

        /// <summary>
        /// Applies the same conversion to a single string outside a MultiLanguageString.
        /// </summary>
        public static string FilterNewLine(string input)
        {
            return input.Replace("\\n", "\n");
        }
    }
}
