/*
 * Row that shows a duration in seconds next to a localized unit label. SetValue receives
 * milliseconds and converts them, and the number is printed with at most one decimal. The unit
 * label is then moved to sit after the number, using padding chosen by text length plus a
 * per-language offset. On a language change the row reloads the unit text and redraws the last
 * value so the label is placed for the new font.
 */
using Assets.QuaneRio.M17N;
using Assets.Game.DataSheets;
using System.Text;
using TMPro;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    class SecondFieldRow : AbstractFieldRow
    {
        public TMP_Text currentText = null;

        public TMP_Text postfixText = null;

        public bool forceDisplayFloatingPoint = false;

        private string ValuePlusFormat
        {
            get
            {
                return "+" + this.ValueWithoutSignFormat;
            }
        }

        private string ValueMinusFormat
        {
            get
            {
                return "-" + this.ValueWithoutSignFormat;
            }
        }

        /// <summary>
        /// One optional decimal: 1.5 prints 1.5, 2 prints 2, and 2.26 prints 2.3.
        /// </summary>
        private string ValueWithoutSignFormat
        {
            get
            {
                return "{0:0.#}";
            }
        }

        /// <summary>
        /// A negative value means the defaults are not captured yet. The first OnLanguageChanged
        /// stores the label's original size and position, so later offsets start from the originals
        /// instead of adding up.
        /// </summary>
        private float defaultPostfixFontSize = -1.0f;
        private Vector3 defaultPostfixLocalPos;

        protected override void OnLanguageChanged(LanguageType lang)
        {
            base.OnLanguageChanged(lang);

            // The base Awake already calls this override, so postfixText and currentText must be
            // assigned in the inspector; AutoConnect does not fill them.
            if (defaultPostfixFontSize < 0.0f)
            {
                Debug.Assert(postfixText != null);
                defaultPostfixFontSize = postfixText.fontSize;
                defaultPostfixLocalPos = postfixText.transform.localPosition;
            }

            var offsets = LocalizationOffsetSettings.CurrentConfig;
            // The absolute size passed on is the captured default size plus the common delta.
            var fontSizeDelta = defaultPostfixFontSize + offsets.fontSizeDelta_common;
            MultiLanguageTextHelper.UpdateText(postfixText, LocalizationTable.Instance.Get("attr_sec"), FontAssetType.Normal, fontSizeDelta, false);
            // Redraws the last value, 0 until SetValue runs, so the number and label layout match
            // the new language.
            UpdateText(currentText, last_value);

            UpdatePostfixText(currentText, postfixText);
        }

        /// <summary>
        /// Last value shown, in seconds.
        /// </summary>
        private float last_value = 0.0f;
        
        // 일단 초단위 float인 경우만 처리한다. 
        public override void SetValue(float prev, float next)
        {
            // 실제 밀리세컨으로 들어온다
            float first = prev * 0.001f;
            // Both inputs are milliseconds, so 1500 becomes 1.5.
            float second = next * 0.001f;

            if (prev == next)
            {
                DisplayCurrentValue(first);
            }
            else
            {
                DisplayUpgradeValue(first, second);
            }
        }

        private void UpdateText(TMP_Text textcomp, float val)
        {
            var builder = new StringBuilder();
            builder.AppendFormat(this.ValueWithoutSignFormat, val); // 몇초

            string cache = builder.ToString();

            textcomp.text = cache;
        }

        /// <summary>
        /// Places the label from the value text's left edge, found as local x minus half its width.
        /// Padding is 26 for one character, 50 for two, otherwise 0, plus the language offset for
        /// that length. Half the label width is added to place its centre. Example: value at x 0,
        /// width 100, text "3", offset 0, label width 40 gives -50 + 26 + 20 = -4.
        /// </summary>
        private void UpdatePostfixText(TMP_Text valuecomp, TMP_Text postfixcomp)
        {
            var valueTr = valuecomp.rectTransform;
            var postfixTr = postfixcomp.rectTransform;

            float offsetX_valuePanelX = valueTr.sizeDelta.x;
            float offsetX_postfix = postfixTr.sizeDelta.x;
            var locX_valuePrev = valueTr.localPosition.x;
            var offsetX_valuePanelL = locX_valuePrev - (offsetX_valuePanelX * 0.5f); // valuepanel left
            var offsets = LocalizationOffsetSettings.CurrentConfig;

            // Counts formatted characters, so "1.5" has three and gets no fixed padding, only the
            // language offset.
            var strlen = valuecomp.text.Length;
            float addPad = 0;

            if (strlen == 1)
                addPad += 26f; 
            else if (strlen == 2)
                addPad += 50f;

            addPad += offsets.GetTextOffsetX_SecUnit(strlen);

            // Starts from the captured default so y and z keep their original layout.
            Vector3 locPos_postfix = defaultPostfixLocalPos;
            locPos_postfix.x = (offsetX_valuePanelL + addPad) + (offsetX_postfix * 0.5f); // currenttext left + unitxt half_length
            postfixTr.localPosition = locPos_postfix;
        }
        
        private void DisplayCurrentValue(float curr)
        {
            last_value = curr;

            UpdateText(currentText, curr);
            UpdatePostfixText(currentText, postfixText);
        }

        /// <summary>
        /// After the assertion, only the starting value is shown.
        /// </summary>
        private void DisplayUpgradeValue(float from, float to)
        {
            Debug.Assert(false, "second field는 스펠에서밖에 안쓰인다. 근데 스펠 업그레이드는 없다");
            DisplayCurrentValue(from);
        }
    }
}
