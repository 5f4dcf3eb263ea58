/*
 * Identifies root menu buttons by fixed values, from None at 0 to Credit at 4.
 */
using System;
using UnityEngine;

namespace Assets.Game.UI.Menus.Root
{
    [Flags]
    public enum RootMenuButtonType
    {
        None = 0,
        Manage = 1,
        PlayGame = 2,
        Option = 3,
        Credit = 4,
    }
}
