/*
 * Specializes GSheetData with TowerUpgradeDataEntry as its row type and adds no members.
 */
using UnityEngine;

public class TowerUpgradeData : GSheetData<TowerUpgradeDataEntry>
{
}
