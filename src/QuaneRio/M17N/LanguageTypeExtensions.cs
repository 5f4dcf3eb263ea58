/*
 * Maps the operating system's SystemLanguage to the game's LanguageType through a table built once
 * in the static constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.QuaneRio.M17N
{
    public class LanguageTypeExtensions : EnumExtensions<LanguageType>
    {
        // static constructor
        static readonly Dictionary<SystemLanguage, LanguageType> langtable;
        static LanguageTypeExtensions()
        {
            // 오직 user의 os 언어만 확인한다
            langtable = new Dictionary<SystemLanguage, LanguageType>(ObralinUtils.EnumComparer<SystemLanguage>.Instance)
            {
                { SystemLanguage.English,   LanguageType.English },
                { SystemLanguage.Korean,    LanguageType.Korean },
                { SystemLanguage.Spanish,   LanguageType.Spanish },
                { SystemLanguage.Chinese,   LanguageType.Chinese },
                { SystemLanguage.ChineseSimplified, LanguageType.Chinese }, // unity 것
                { SystemLanguage.ChineseTraditional, LanguageType.Chinese }, // unity 것
                { SystemLanguage.German,    LanguageType.German },
                { SystemLanguage.French,    LanguageType.French },
                { SystemLanguage.Russian,   LanguageType.Russian },
                { SystemLanguage.Japanese,  LanguageType.Japanese },
            };
        }

        /// <summary>
        /// A SystemLanguage missing from the table, such as Italian or Unknown, yields English
        /// rather than an error.
        /// </summary>
        public static LanguageType Convert(UnityEngine.SystemLanguage syslang)
        {
            LanguageType result;
            if (langtable.TryGetValue(syslang, out result))
            {
                return result;
            }

            return LanguageType.English;
        }
    }
}
