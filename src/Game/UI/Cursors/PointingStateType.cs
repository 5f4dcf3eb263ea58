/*
 * Enumerates pointer states: idle, over the GUI, or looking at the ground.
 */
using System;
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    [Flags]
    public enum PointingStateType
    {
        Idle,
        Gui,
        LookGround,
    }
}
