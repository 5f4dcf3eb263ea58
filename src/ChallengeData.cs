/*
 * Specializes GSheetData with ChallengeDataEntry as its row type and adds no members.
 */
using UnityEngine;

public class ChallengeData : GSheetData<ChallengeDataEntry>
{
}
