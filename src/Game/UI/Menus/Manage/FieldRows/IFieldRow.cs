/*
 * Declares a field row that shows a previous and a next value, with a settable upgrade font color.
 */
using UnityEngine;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    public interface IFieldRow
    {
        Color32 UpgradeFontColor { set; }
        void SetValue(float prev, float next);
    }


}
