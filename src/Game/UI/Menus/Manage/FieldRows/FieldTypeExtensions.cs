/*
 * Gives FieldType the shared EnumExtensions helpers.
 */
using Assets.QuaneRio;
using UnityEngine;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    class FieldTypeExtensions : EnumExtensions<FieldType>
    {
    }
}
