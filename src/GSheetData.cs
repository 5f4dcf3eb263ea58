using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sheet asset: a ScriptableObject holding the sheet's rows in order. Each sheet has its own
/// subclass (TroopData : GSheetData&lt;TroopDataEntry&gt;, ...); the tables read the rows through
/// EntryTable/EntryList.CreateContainerAssetLoader.
/// </summary>
public class GSheetData<T> : ScriptableObject
{
    public List<T> rows = new List<T>();

    public List<T> Rows
    {
        get { return rows; }
    }
}
