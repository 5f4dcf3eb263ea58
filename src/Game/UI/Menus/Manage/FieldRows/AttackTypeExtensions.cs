/*
 * Gives AttackType the shared EnumExtensions helpers; AttackTypeFieldRow uses its TotalCount.
 */
using Assets.QuaneRio;
using UnityEngine;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    public class AttackTypeExtensions : EnumExtensions<AttackType>
    {
    }
}
