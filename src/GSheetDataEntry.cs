/// <summary>
/// Base of every spreadsheet row class (TroopDataEntry, SpellDataEntry, ...). A row is a plain
/// serialized object; its fields are the sheet's columns.
/// </summary>
[System.Serializable]
public class GSheetDataEntry
{
}
