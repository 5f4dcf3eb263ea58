/*
 * Draws a stat as a bar whose width is value / MaxValue times barOriginWidth. When the value
 * changes, a second bar extends to the new value.
 */
using UnityEngine;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    internal class UpgradableFieldRow : AbstractFieldRow
    {
        public float MaxValue { get; set; }

        public override void SetValue(float prev, float next)
        {
            if (currBar == null)
            {
                return;
            }

            // When the values are equal, both bars are drawn at the same width, so no upgrade
            // segment shows.
            if (prev == next)
            {
                DisplayCurrentValue(prev);
            }
            else
            {
                DisplayUpgradeVale(prev, next);
            }
        }

        void DisplayCurrentValue(float curr)
        {
            // For example, curr 30, MaxValue 120 and barOriginWidth 200 give a ratio of 0.25 and a
            // width of 50.
            var ratio = curr / MaxValue;

            var size = new Vector2(ratio * barOriginWidth, currBar.rectTransform.sizeDelta.y);

            currBar.rectTransform.sizeDelta = size;
            if(upgradeBar != null) upgradeBar.rectTransform.sizeDelta = currBar.rectTransform.sizeDelta;
        }

        void DisplayUpgradeVale(float from, float to)
        {
            Debug.Assert(upgradeBar != null, "업그레이드 변수가 있는데 필드가 없다?");
            // The current bar is drawn first, matching the upgrade bar to it. The upgrade bar is
            // then widened to the target value.
            DisplayCurrentValue(from);
            var ratio = to / MaxValue;

            var size = new Vector2(ratio * barOriginWidth, upgradeBar.rectTransform.sizeDelta.y);
            upgradeBar.rectTransform.sizeDelta = size;
        }
    }
}
