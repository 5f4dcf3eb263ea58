/*
 * Enumerates menu states: none, title, root, manage and credit.
 */
using System;
using UnityEngine;

namespace Assets.Game.UI.Menus
{
    [Flags]
    public enum MenuStateType
    {
        None,
        Title,
        Root,
        Manage,
        Credit,

    }

}
