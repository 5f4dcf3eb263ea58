/*
 * Defines the kinds of system event and a serializable struct that pairs one kind with a float
 * payload. Kinds are grouped by numeric range: combat events start at 100 and main-menu events at
 * 200, and each later member counts up by one from its group's base.
 */
using UnityEngine;

namespace Assets.Game.Main
{
    public enum SystemEventType
    {
        None = 0,

        // combat ---------------------------------
        Combat_ReadyFinish = 100,//준비 화면에서 노트아이콘 누른후 카운티ㅣ다운 끝나고 들어오는 이벤트
        /// <summary>
        /// Counts up from the explicit 100 above, so this value is 101 and the next is 102.
        /// </summary>
        Combat_PlayerTroopSpawned,
        Combat_OpponentTroopSpawned,
        Combat_PlayerTroopSpawnComplete,
        Combat_OpponentTroopSpawnComplete,

        Combat_SpellSpawned,
        Combat_Relocate_Success,

        Combat_GameWin,
        Combat_GameLose,
        Combat_ResultAnimDone,
        Combat_NormalWaveWillCome,
        Combat_BossWaveWillCome,

        Combat_Skill_Food_Activated,
        Combat_Skill_Food_Deactivated,

        Combat_RandomUnitWillCome,

		Combat_WaveBarReady,

        // main menu ------------------------------------
        MainMenu_Manage_PieceClicked = 200,
        /// <summary>
        /// Is 201, one past the explicit 200 above.
        /// </summary>
        MainMenu_Manage_TroopUpgraded,
        MainMenu_Manage_SpellUpgraded,
        MainMenu_Manage_SwapSpellTutorialStarted,
        MainMenu_Manage_SpellPieceSwapped,

        MainMenu_Manage_BackButtonPressed,
        MainMenu_Manage_SelectTroopTutorialFinished,
        MainMenu_Manage_UpgradeTroopTutorialFinished,


    }

    [System.Serializable]
    public struct SystemEvent
    {
        public SystemEventType evt;
        /// <summary>
        /// A single float carried alongside evt; the struct has no other payload field.
        /// </summary>
        public float addtionalInfo;
    }
}
