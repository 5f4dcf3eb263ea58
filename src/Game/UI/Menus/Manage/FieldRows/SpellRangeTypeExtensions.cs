/*
 * Gives SpellRangeType the shared EnumExtensions helpers.
 */
using Assets.QuaneRio;
using UnityEngine;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    public class SpellRangeTypeExtensions : EnumExtensions<SpellRangeType>
    {
    }
}
