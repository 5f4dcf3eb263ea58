/*
 * Enumerates crane display styles: normal or relocate.
 */
using System;
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    [Flags]
    public enum CraneDisplayType
    {
        Normal,
        Relocate,
    }
}
