/*
 * Keeps the Text or TextMeshPro component on its GameObject showing the localized string for a
 * fixed key. Construct, run by Zenject injection, finds any missing components and records the
 * current font size as the base. Awake applies the current language and subscribes to
 * LanguageSelector.OnLanguageChanged, and OnDestroy unsubscribes. Each apply sets the size to the
 * base plus the tutorial font size delta from the current LocalizationOffsetSettings config. The
 * Use_ methods preview one language's text without changing the selected language.
 */
using Assets.Game.DataSheets;
using Assets.Game.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.QuaneRio.M17N
{
    [DefineCategory("fontSizeDelta", Pattern = "^fontSizeDelta_")]
    class MultiLanguageTextContainer : BaseBehaviour
    {
        [SerializeField] FontAssetType fontAssetType;

        [SerializeField] Text comp_unityText;
        [SerializeField] TMP_Text comp_tmpText;

        [SerializeField] string key = string.Empty;
        [SerializeField] float fontSize_default = 20f;

        float[] fontsize_cache = new float[EnumExtensions<LanguageType>.TotalCount];

        [Inject]
        public void Construct()
        {
            // References set in the inspector are kept; only empty ones are filled from this
            // GameObject, and the TMP lookup asks for TextMeshProUGUI specifically.
            if(comp_unityText == null)
            {
                comp_unityText = gameObject.GetComponent<Text>();
            }

            if(comp_tmpText == null)
            {
                comp_tmpText = gameObject.GetComponent<TextMeshProUGUI>();
            }

            // font size store
            if(comp_unityText != null)
            {
                fontSize_default = comp_unityText.fontSize;
            }

            if(comp_tmpText != null)
            {
                fontSize_default = comp_tmpText.fontSize;
            }
        }

        void Start()
        {
            
        }

        void Awake()
        {
            // Applying before subscribing shows the current text at once. Subscribing needs a
            // registered LanguageSelector, because += writes through the static property.
            OnLanguageChanged(LanguageSelector.Current);
            LanguageSelector.OnLanguageChanged += OnLanguageChanged;
        }

        void OnDestroy()
        {
            LanguageSelector.OnLanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// The lang argument is not read; the string comes from LocalizationTable.Get(key).
        /// </summary>
        void OnLanguageChanged(LanguageType lang)
        {
            var text = LocalizationTable.Instance.Get(key);
            ApplyText(text);
        }

        void ApplyText(string text)
        {
            var configLocal = LocalizationOffsetSettings.CurrentConfig;
            float fontSizeDelta = configLocal.fontSizeDelta_tutorial;

            // A base of 20 and a delta of 2 give 22. Since the base is fixed, the delta never
            // stacks across language changes.
            float fontsize = fontSize_default + fontSizeDelta;

            if(comp_unityText != null)
                MultiLanguageTextHelper.UpdateText(comp_unityText, text, fontSize:fontsize);
            if(comp_tmpText != null)
                MultiLanguageTextHelper.UpdateText(comp_tmpText, text, fontAssetType:fontAssetType, fontSize: fontsize);
        }

        /// <summary>
        /// Only the string comes from the chosen language. The font still follows the currently
        /// selected language, because the helper asks FontSelector.
        /// </summary>
        void UseLanguageInEditor(LanguageType lang)
        {
            var multiLang = LocalizationTable.Instance.GetMultiLang(key);
            var text = multiLang[lang];
            ApplyText(text);
        }

        [Show]
        void Use_English()
        {
            UseLanguageInEditor(LanguageType.English);
        }

        [Show]
        void Use_Korean()
        {
            UseLanguageInEditor(LanguageType.Korean);
        }

        [Show]
        void Use_Spanish()
        {
            UseLanguageInEditor(LanguageType.Spanish);
        }

        [Show]
        void Use_Chinese()
        {
            UseLanguageInEditor(LanguageType.Chinese);
        }

        [Show]
        void Use_German()
        {
            UseLanguageInEditor(LanguageType.German);
        }

        [Show]
        void Use_French()
        {
            UseLanguageInEditor(LanguageType.French);
        }

        [Show]
        void Use_Russian()
        {
            UseLanguageInEditor(LanguageType.Russian);
        }

        [Show]
        void Use_Japanese()
        {
            UseLanguageInEditor(LanguageType.Japanese);
        }
    }
}
