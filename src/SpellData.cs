/*
 * Specializes GSheetData with SpellDataEntry as its row type and adds no members.
 */
using UnityEngine;

public class SpellData : GSheetData<SpellDataEntry>
{
}
