/*
 * Specializes GSheetData with MultiLanguageDataEntry as its row type and adds no members.
 */
using UnityEngine;

public class MultiLanguageData : GSheetData<MultiLanguageDataEntry>
{
}
