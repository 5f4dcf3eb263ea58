/*
 * Applies content, the font for the current language from FontSelector, and optionally a size to
 * either a TMP_Text or a legacy Text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.QuaneRio.M17N
{
    public class MultiLanguageTextHelper
    {
        /// <summary>
        /// A null component is ignored. A negative fontSize, including the default -1, keeps the
        /// component's current size.
        /// </summary>
        public static void UpdateText(TMP_Text text, string content, FontAssetType fontAssetType, float fontSize = -1, bool skipAssert=false)
        {
            if(text == null)
            {
                return;
            }

            var lang = LanguageSelector.Current;
            var font = FontSelector.GetFontAsset(fontAssetType);
            text.text = content;
            text.font = font;
            if (fontSize >= 0)
                text.fontSize = fontSize;
        }

        public static void UpdateText(UnityEngine.UI.Text text, string content, float fontSize = -1, bool skipAssert=false)
        {
            if (text == null)
            {
                return;
            }

            var lang = LanguageSelector.Current;
            var font = FontSelector.GetBasicFont();

            text.text = content;
            text.font = font;
            // Legacy Text sizes are integers, so the cast truncates: 18.7 becomes 18.
            if (fontSize >= 0)
                text.fontSize = (int)fontSize;
        }
    }
}
