/*
 * Specializes GSheetData with LevelUpDataEntry as its row type and adds no members.
 */
using UnityEngine;

public class LevelUpData : GSheetData<LevelUpDataEntry>
{
}
