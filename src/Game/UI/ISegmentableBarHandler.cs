/*
 * Declares callbacks for a segmented bar: a value change with current and previous values, and a
 * touch.
 */
using UnityEngine;

namespace Assets.Game.UI
{
    interface ISegmentableBarHandler
    {
        void OnValueChanged(int curr, int prev);

        void OnTouchDown(Transform tr);
    }
}
