/*
 * Enumerates five attack styles: melee, two range lengths, and ranged or melee splash.
 */
using System;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    [Flags]
    public enum AttackType
    {
        Melee, LongRange, VeryLongRange, RangeSplash, MeleeSplash
    }
}
