/*
 * Specializes GSheetData with ResourceLevelDataEntry as its row type and adds no members.
 */
using UnityEngine;

public class ResourceLevelData : GSheetData<ResourceLevelDataEntry>
{
}
