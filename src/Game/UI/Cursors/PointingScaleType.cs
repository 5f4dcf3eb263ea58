using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    /// <summary>
    /// Relative is 0, the value an unassigned PointingScaleType holds.
    /// </summary>
    enum PointingScaleType
    {
        Relative, // 이전으로부터 포인팅 계기판 델타
        Absolute, // 원점으로부터 포인팅 계기판 델타
    }


}
