/*
 * Keeps one scene-wide set of fonts that match the active language and hands them to text
 * components through static accessors. ChangeLanguage registers the component as the static
 * Instance, picks a FontNameConfig for the language and loads three assets from Resources into the
 * serialized fields. GetBasicFont and GetFontAsset then return those cached assets. Awake does the
 * first load from the linked LanguageSelector, and later switches come from LanguageSelector's
 * Language setter. Every static accessor dereferences Instance, so a FontSelector must have run
 * ChangeLanguage before any of them is called; OnDestroy clears Instance again.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.QuaneRio.M17N
{
    class FontSelector : MonoBehaviour
    {
        public static FontSelector Instance { get; private set; }

        /// <summary>
        /// The assertion allows the same object to register again, which happens on every
        /// ChangeLanguage call.
        /// </summary>
        private void RegisterSingleton()
        {
            Debug.Assert(Instance == null || Instance == this);
            Instance = this;
        }

        private void UnRegisterSingleton()
        {
            // Only the registered object may clear the slot, so destroying a second FontSelector
            // trips this assertion.
            Debug.Assert(Instance == this);
            Instance = null;
        }

        [Serializable]
        public class FontNameConfig
        {
            public string respath_font; // 폰트 + 아틀라스

            public string respath_normal; // Normal_SDF

            public string respath_entityName; // EntityName_SDF

            public static FontNameConfig ForKorean()
            {
                var result = new FontNameConfig()
                {
                    respath_font = "Fonts & Materials/BMHANNA_11yrs_ttf",
                    respath_normal = "Fonts & Materials/BMHANNA_11yrs_ttf SDF_Normal",
                    respath_entityName = "Fonts & Materials/BMHANNA_11yrs_ttf SDF_Entity_Name_on_UI",
                };
                return result;
            }

            public static FontNameConfig ForEnglish()
            {
                var result = new FontNameConfig()
                {
                    respath_font = "Fonts & Materials/BIG JOHN",
                    respath_normal = "Fonts & Materials/BIG JOHN SDF_Normal",
                    respath_entityName = "Fonts & Materials/BIG JOHN SDF_Entity_Name_on_UI",
                };
                return result;
            }

            /// <summary>
            /// 예시) Normal_SDF 또는 EntityName_SDF
            /// </summary>
            public TMPro.TMP_FontAsset LoadFont_Normal()
            {
                var result = Resources.Load<TMPro.TMP_FontAsset>(respath_normal);
                return result;
            }

            public TMPro.TMP_FontAsset LoadFont_EntityName()
            {
                var result = Resources.Load<TMPro.TMP_FontAsset>(respath_entityName);
                return result;
            }

            public Font LoadFont_Basic()
            {
                var result = Resources.Load<UnityEngine.Font>(respath_font);
                return result;
            }
        }

        [SerializeField]
        TMPro.TMP_FontAsset fontasset_normal;

        [SerializeField]
        TMPro.TMP_FontAsset fontasset_entityName;

        [SerializeField]
        Font fontasset_font;

        public LanguageSelector langsel;

        /// <summary>
        /// The field initializers give fresh components the built-in paths, and the inspector may
        /// override them per instance.
        /// </summary>
        public FontNameConfig fontConfig_korean = FontNameConfig.ForKorean();
        public FontNameConfig fontConfig_english = FontNameConfig.ForEnglish();

        /// <summary>
        /// Any language other than Korean and English, such as Spanish or Japanese, falls back to
        /// the English paths.
        /// </summary>
        public FontNameConfig GetFontNameConfig(LanguageType lang)
        {
            switch (lang)
            {
                case LanguageType.Korean: return fontConfig_korean;
                case LanguageType.English: return fontConfig_english;
            }
            return fontConfig_english;
        }

        /// <summary>
        /// Unity calls Reset from the editor's Reset command, which restores both configs to their
        /// built-in paths.
        /// </summary>
        void Reset()
        {
            fontConfig_korean = FontNameConfig.ForKorean();
            fontConfig_english = FontNameConfig.ForEnglish();
        }

        // font
        public static Font GetBasicFont()
        {
            return Instance.fontasset_font;
        }

        // TMPro용
        public static TMPro.TMP_FontAsset GetFontAsset(FontAssetType t)
        {
            switch (t)
            {
                case FontAssetType.Normal: return Instance.fontasset_normal;
                case FontAssetType.EntityName: return Instance.fontasset_entityName;
            }
            Debug.Assert(false, string.Format("unsupported fontAssetType : {0}", t));
            return Instance.fontasset_normal;
        }

        public static string GetFontName(FontAssetType t)
        {
            return GetFontName(t, LanguageSelector.Current);
        }

        /// <summary>
        /// Reads the configured path of the requested language rather than a loaded asset, so it
        /// works for any language. Path.GetFileName drops the folder, so "Dir/Name SDF_Normal"
        /// becomes "Name SDF_Normal".
        /// </summary>
        public static string GetFontName(FontAssetType t, LanguageType lang)
        {
            var config = Instance.GetFontNameConfig(lang);
            switch (t)
            {
                case FontAssetType.Normal: return Path.GetFileName(config.respath_normal);
                case FontAssetType.EntityName: return Path.GetFileName(config.respath_entityName);
            }
            Debug.Assert(false, string.Format("unsupported fontAssetType : {0}", t));
            return Path.GetFileName(config.respath_normal);
        }

        void Awake()
        {
            // Uses whatever langsel.Language holds at the moment this Awake runs.
            Debug.Assert(langsel != null);
            var lang = langsel.Language;
            ChangeLanguage(lang);
        }

        void OnDestroy()
        {
            UnRegisterSingleton();
        }

        /// <summary>
        /// All three cached assets are replaced together, so after this call the static getters
        /// return fonts of the same language.
        /// </summary>
        public void ChangeLanguage(LanguageType lang)
        {
            RegisterSingleton();

            var config = GetFontNameConfig(lang);
            fontasset_normal = config.LoadFont_Normal();
            fontasset_entityName = config.LoadFont_EntityName();
            fontasset_font = config.LoadFont_Basic();
        }

    }
}
