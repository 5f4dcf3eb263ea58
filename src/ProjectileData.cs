/*
 * Specializes GSheetData with ProjectileDataEntry as its row type and adds no members.
 */
using UnityEngine;

public class ProjectileData : GSheetData<ProjectileDataEntry>
{
}
