/*
 * Collects FieldKeyValue entries in insertion order in a private list that only grows.
 */
using System.Collections.Generic;

namespace Assets.Game.UI.Menus.Manage
{
    class FieldDataList
    {
        readonly List<FieldKeyValue> data = new List<FieldKeyValue>();
        public void Add(FieldKeyValue kv) {
            data.Add(kv);
        }
    }
}
