/*
 * Row that prints a cost as plain text. SetValue writes only when prev equals next and a cost text
 * is connected, so upgrade previews leave it unchanged.
 */
using Assets.QuaneRio.M17N;
using Assets.Game.DataSheets;
using TMPro;
using UnityEngine;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    class CostFieldRow : AbstractFieldRow
    {
        public TMP_Text costText = null;


        public override void SetValue(float prev, float next)
        {
            if (costText != null && prev == next)
            {
                costText.text = prev.ToString();
            }
        }
    }
}
