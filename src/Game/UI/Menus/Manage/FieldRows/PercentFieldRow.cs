/*
 * Row that shows a value with a leading plus and, during an upgrade preview, the signed difference
 * in a second text.
 */
using Assets.QuaneRio.M17N;
using Assets.Game.DataSheets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    class PercentFieldRow : AbstractFieldRow
    {
        public TMP_Text currentText = null;
        public TMP_Text upgradeText = null;


        public override void SetValue(float prev, float next)
        {
            if (prev == next)
            {
                DisplayCurrentValue(prev);
            }
            else
            {
                DisplayUpgradeValue(prev, next);
            }
        }

        private void DisplayCurrentValue(float curr)
        {
            currentText.text = string.Format("+{0}", curr);

            // The upgrade text is optional here; it is cleared so an earlier preview disappears.
            if (upgradeText != null)
            {
                upgradeText.text = string.Empty;
            }
        }

        private void DisplayUpgradeValue(float from, float to)
        {
            Debug.Assert(upgradeText != null, "업그레이드 변수가 있는데 필드가 없다?");

            DisplayCurrentValue(from);

            var format = "+{0}";
            var format_minus = "-{0}";
            // From 10 to 15 shows +10 and +5; from 15 to 10 shows +15 and -5.
            var diff = to - from;
            if (from < to)
            {
                upgradeText.text = string.Format(format, diff);
            }
            else
            {
                upgradeText.text = string.Format(format_minus, Mathf.Abs(diff)); // 음수로 하고
            }
        }
    }
}
