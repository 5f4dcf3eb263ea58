/*
 * Specializes GSheetData with StageHintDataEntry as its row type and adds no members.
 */
using UnityEngine;

public class StageHintData : GSheetData<StageHintDataEntry>
{
}
