/*
 * Enumerates combat UI states: none, ready, combat, menu, and a win or lose finish.
 */
using System;
using UnityEngine;

namespace Assets.Game.UI.Combat.Panels
{
    [Flags]
    public enum CombatUIStateType
    {
        None,
        Ready,
        Combat,
        Menu,
        Finish_Win,
        Finish_Lose,


    }
}
