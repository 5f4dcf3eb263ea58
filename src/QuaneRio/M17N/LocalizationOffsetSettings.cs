using System;
using Assets.Game.Core;

namespace Assets.QuaneRio.M17N
{
    /// <summary>
    /// Per-language nudges of font size and text position, for fonts whose glyphs are larger or sit
    /// higher than the English one. configList is indexed by LanguageType (LocaleSettingsInstaller
    /// fills it); CurrentConfig is the entry of the selected language.
    /// </summary>
    [Serializable]
    public class LocalizationOffsetSettings
    {
        public static LocalizationOffsetSettings[] configList;

        /// <summary>
        /// Follows LanguageSelector.Current.
        /// </summary>
        public static LocalizationOffsetSettings CurrentConfig
        {
            get { return configList[(int)LanguageSelector.Current]; }
        }

        public float fontSizeDelta_common;
        public float fontSizeDelta_tutorial;
        public float fontSizeDelta_finishInfoTitle;
        public float fontSizeDelta_finishStageName;

        public float fontSizeDelta_manageDetailAttr_troop;
        public float fontSizeDelta_manageDetailAttr_spell;
        public float fontSizeDelta_manageDetailAttr_tower;

        public float textOffsetY_title;
        public float textOffsetY_text;
        public float textOffsetY_finishInfoTitle;
        public float textOffsetY_finishStageName;

        /// <summary>
        /// Extra x offset of the seconds unit after a value of 1, 2 or 3+ characters.
        /// </summary>
        public float textOffsetX_secUnit_1;
        public float textOffsetX_secUnit_2;
        public float textOffsetX_secUnit_3;

        public float GetFontSizeDelta_manageDetailAttr(EntityCategory category)
        {
            switch (category)
            {
                case EntityCategory.Troop: return fontSizeDelta_manageDetailAttr_troop;
                case EntityCategory.Spell: return fontSizeDelta_manageDetailAttr_spell;
                default: return fontSizeDelta_manageDetailAttr_tower;
            }
        }

        public float GetTextOffsetX_SecUnit(int strlen)
        {
            if (strlen <= 1) return textOffsetX_secUnit_1;
            if (strlen == 2) return textOffsetX_secUnit_2;
            return textOffsetX_secUnit_3;
        }

        /// <summary>
        /// The reference language: no offsets.
        /// </summary>
        public static LocalizationOffsetSettings ForEnglish()
        {
            return new LocalizationOffsetSettings();
        }

        public static LocalizationOffsetSettings ForSpanish()
        {
            return new LocalizationOffsetSettings();
        }

        public static LocalizationOffsetSettings ForGerman()
        {
            return new LocalizationOffsetSettings();
        }

        public static LocalizationOffsetSettings ForFrench()
        {
            return new LocalizationOffsetSettings();
        }

        public static LocalizationOffsetSettings ForRussian()
        {
            return new LocalizationOffsetSettings();
        }

        public static LocalizationOffsetSettings ForKorean()
        {
            return new LocalizationOffsetSettings();
        }

        public static LocalizationOffsetSettings ForChinese()
        {
            return new LocalizationOffsetSettings();
        }

        public static LocalizationOffsetSettings ForJapanese()
        {
            return new LocalizationOffsetSettings();
        }
    }
}
