/*
 * Enumerates spell range sizes, with Large as zero and Small as one.
 */
using System;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    [Flags]
    public enum SpellRangeType
    {
        Large, Small
    }
}
