/*
 * Declares how a row displays either a plain or an upgradable field key-value pair.
 */
using UnityEngine;

namespace Assets.Game.UI.Menus.Manage
{
    interface IFieldDisplayStrategy
    {
        void Display(FieldDisplayRow row, FieldKeyValue kv);
        void Display(FieldDisplayRow row, UpgradableFieldKeyValue kv);

    }


}
