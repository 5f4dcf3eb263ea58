/// <summary>
/// Sheet asset holding WorldStageRewardDataEntry rows, which are loaded as an ordered list.
/// </summary>
public class WorldStageRewardData : GSheetData<WorldStageRewardDataEntry>
{
  public WorldStageRewardData () { }
}
