/*
 * Flags for spell placement, where Blank is zero and Left and Right are separate bits.
 */
using System;
using UnityEngine;

namespace Assets.Game.Players
{
    [Flags]
    public enum SpellLocation
    {
        Blank,
        Left = 1,
        Right = 2,
    }

}
