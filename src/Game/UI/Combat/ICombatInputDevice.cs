/*
 * Declares a combat input device with a priority, an availability flag, and down, hold and up
 * states.
 */
using Assets.Game.UI.Cursors;
using UnityEngine;

namespace Assets.Game.UI.Combat
{
    interface ICombatInputDevice
    {
        int Priority { get; }

        bool IsDown();
        bool IsHold();
        bool IsUp();
        bool Available { get; }

    }
}
