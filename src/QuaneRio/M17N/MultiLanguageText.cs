/*
 * Wraps one UI text component, either a legacy Text or a TMP_Text, together with a translation key
 * and the font size and local Y it had when wrapped. Refresh looks the key up in LocalizationTable
 * and pushes the text through MultiLanguageTextHelper. It then applies a size and a Y derived from
 * those originals plus the adjustable fontSizeDelta and textOffsetY.
 */
using Assets.Game.DataSheets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.QuaneRio.M17N
{
    class MultiLanguageText
    {
        /// <summary>
        /// Added to the captured size on every update, so an original size of 20 with a delta of -2
        /// gives 18.
        /// </summary>
        public float fontSizeDelta = 0;
        /// <summary>
        /// Added to the captured local Y. Because the base is fixed, repeated updates don't pile up
        /// the offset.
        /// </summary>
        public float textOffsetY = 0;
        readonly float defaultFontSize;
        readonly float defaultPosY;

        string key;
        readonly FontAssetType font;
        /// <summary>
        /// Exactly one of these two is non-null, set by whichever constructor ran; Refresh and
        /// GetOrCreate branch on that.
        /// </summary>
        readonly UnityEngine.UI.Text comp_unityText;
        readonly TMPro.TMP_Text comp_tmpText;

        private MultiLanguageText(UnityEngine.UI.Text text, string key)
        {
            Debug.Assert(text != null);
            this.key = key;
            this.font = FontAssetType.Normal;
            this.comp_unityText = text;
            this.comp_tmpText = null;
            defaultFontSize = text.fontSize;
            defaultPosY = text.transform.localPosition.y;
        }

        private MultiLanguageText(TMPro.TMP_Text text, string key, FontAssetType font)
        {
            Debug.Assert(text != null);
            this.key = key;
            this.font = font;
            this.comp_unityText = null;
            this.comp_tmpText = text;
            defaultFontSize = text.fontSize;
            defaultPosY = text.transform.localPosition.y;
        }

        public void SetTranslationKey(string k)
        {
            this.key = k;
        }

        /// <summary>
        /// Leaves the key null, so SetTranslationKey must run before Refresh.
        /// </summary>
        public static MultiLanguageText Create(UnityEngine.UI.Text text)
        {
            return new MultiLanguageText(text, key: null);
        }

        public static MultiLanguageText Create(TMPro.TMP_Text text)
        {
            return new MultiLanguageText(text, key: null, font: FontAssetType.Normal);
        }

        /// <summary>
        /// An existing wrapper over a legacy Text is returned unchanged, keeping its own component
        /// and key even if different ones are passed. A new one is built only when dst is null or
        /// wraps a TMP_Text.
        /// </summary>
        public static MultiLanguageText GetOrCreate(UnityEngine.UI.Text text, string key, ref MultiLanguageText dst)
        {
            if(dst == null
                || dst.comp_unityText == null)
                dst = new MultiLanguageText(text, key);
            return dst;
        }

        public static MultiLanguageText GetOrCreate(TMPro.TMP_Text text, string key, FontAssetType font, ref MultiLanguageText dst)
        {
            if(dst == null
                || dst.comp_tmpText == null)
                dst = new MultiLanguageText(text, key, font);
            return dst;
        }

        public float GetFontSize()
        {
            var fontsz = defaultFontSize + this.fontSizeDelta;
            return fontsz;
        }

        public float GetPositionY()
        {
            var posY = defaultPosY + this.textOffsetY;
            return posY;
        }

        /// <summary>
        /// Only valid for a wrapper around a TMP_Text. The Y it writes is absolute, computed from
        /// the captured original.
        /// </summary>
        public void UpdateText(string text, FontAssetType font)
        {
            var fontsize = GetFontSize();

            Debug.Assert(comp_tmpText != null);
            MultiLanguageTextHelper.UpdateText(comp_tmpText, text, fontAssetType: font, fontSize:fontsize);

            var posY = GetPositionY();
            var temp = comp_tmpText.transform.localPosition;
            temp.y = posY;
            comp_tmpText.transform.localPosition = temp;
        }

        /// <summary>
        /// Counterpart for a legacy Text wrapper; the helper truncates the size to an integer.
        /// </summary>
        public void UpdateText(string text)
        {
            var fontsize = GetFontSize();

            Debug.Assert(comp_unityText != null);
            MultiLanguageTextHelper.UpdateText(comp_unityText, text, fontSize:fontsize);

            var posY = GetPositionY();
            var temp = comp_unityText.transform.localPosition;
            temp.y = posY;
            comp_unityText.transform.localPosition = temp;
        }

        /// <summary>
        /// TMP wrappers use the font type given at construction, and Create always picks Normal.
        /// </summary>
        public void Refresh()
        {
            Debug.Assert(key != null);
            var text = LocalizationTable.Instance.Get(key);
            if(comp_unityText != null)
            {
                UpdateText(text);
            }

            if(comp_tmpText != null)
            {
                UpdateText(text, font);
            }
        }
    }
}
