/// <summary>
/// Sheet asset holding the TroopDataEntry rows that are loaded into the troop table.
/// </summary>
public class TroopData : GSheetData<TroopDataEntry>
{
  public TroopData () { }
}
