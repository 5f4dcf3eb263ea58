/*
 * Holds the Inspector-assigned clips for interface and in-game UI sounds and turns an
 * AudioClipType value into one clip. GetClip builds a lookup array on its first non-None call. The
 * array is indexed by the integer value of AudioClipType, and most slots are filled straight from
 * single-clip fields. Sound groups with several variants are resolved through the get_ helpers,
 * which pick a variant from a selector field or, for fireworks, at random. The array is built only
 * once per instance, so the variants chosen at that moment are what GetClip keeps returning.
 */
using System;
using Assets.QuaneRio;
using UnityEngine;

namespace Assets.Game.Sounds
{
    [Serializable]
    public class UIClipAssets
    {
        /// <summary>
        /// Lookup table for GetClip, indexed by (int)AudioClipType, with slot 0 (None) never
        /// filled. It is private and has no SerializeField, so Unity does not serialize it: it is
        /// null on each freshly loaded instance and is rebuilt on the first GetClip call.
        /// </summary>
        private AudioClip[] clips;
        /// <summary>
        /// Only the first field of each group carries the Inspector Header, while every field
        /// carries its own file name in AssetName.
        /// </summary>
        [Header("1. 게임로고 등장"), AssetName("UI_Main_GameLogo.wav")]
        public AudioClip main_gameLogo;

        [Header("2. 메인씬 UI 등장(Shop, Game, Settings)"), AssetName("UI_Main_Initiate.wav")]
        public AudioClip main_initiate;

        [Header("3. 2D / 3D 버튼 롤오버"), AssetName("UI_Btn_RollOver.wav")]
        public AudioClip button_rollover_0;
        [AssetName("UI_Btn_RollOver_001.wav")]
        public AudioClip button_rollover_1;
        [AssetName("UI_Btn_RollOver_002.wav")]
        public AudioClip button_rollover_2;
        /// <summary>
        /// Selector for get_button_rollover. A, B and C have the values 0, 1 and 2 and are used
        /// directly as the index into _button_rollover_list, so A gives button_rollover_0 and C
        /// gives button_rollover_2.
        /// </summary>
        public ButtonRollOverType button_rollover_type;
        /// <summary>
        /// Filled on the first get_button_rollover call, so clips assigned to the three rollover
        /// fields after that call are not seen.
        /// </summary>
        private AudioClip[] _button_rollover_list;

        /// <summary>
        /// Members are numbered implicitly from 0, so each value doubles as an array index. A
        /// member without a matching clip in the list makes get_button_rollover throw
        /// IndexOutOfRangeException.
        /// </summary>
        [Flags]
        public enum ButtonRollOverType
        {
            A, B, C
        }

		[Header("4. 집게를 딸깍일 때(커서 클릭음)"), AssetName("UI_Btn_Click_001.wav")]
		public AudioClip button_click_1;
		[AssetName("UI_Btn_Click_002.wav")]
		public AudioClip button_click_2;
		[AssetName("UI_Btn_Click_003.wav")]
		public AudioClip button_click_3;

        [Header("5. 2D 버튼을 누를 때"), AssetName("UI_Btn_2D.wav")]
        public AudioClip button_2d_0;
        [AssetName("UI_Btn_2D_001.wav")]
        public AudioClip button_2d_1;
        [AssetName("UI_Btn_2D_002.wav")]
        public AudioClip button_2d_2;
        [AssetName("UI_Btn_2D_003.wav")]
        public AudioClip button_2d_3;
        /// <summary>
        /// A to D map to indexes 0 to 3 of _button_2d_list; for example, C (2) returns button_2d_2.
        /// </summary>
        public Button2DType button_2d_type;
        private AudioClip[] _button_2d_list;

        [Flags]
        public enum Button2DType
        {
            A, B, C, D
        }

        [Header("6. 2D 팝업이 등장할 때"), AssetName("UI_Pop_2D.wav")]
        public AudioClip pop_2d;

        [Header("7. 3D 아이콘을 잡을 때(예: 유닛, 마법)"), AssetName("UI_Btn_3D_Grab.wav")]
        public AudioClip button_3d_grab;

        [Header("8	잡고있는 3D 아이콘의 배치 실패 시"), AssetName("UI_Btn_3D_DeployFailure.wav")]
        public AudioClip button_3d_deployFailure_0;
        [AssetName("UI_Btn_3D_DeployFailure_001.wav")]
        public AudioClip button_3d_deployFailure_1;
        [AssetName("UI_Btn_3D_DeployFailure_002.wav")]
        public AudioClip button_3d_deployFailure_2;
        
        /// <summary>
        /// Index into _button_3d_deployFailure, from A = 0 to C = 2, read on every
        /// get_button_3d_deployFailure call.
        /// </summary>
        public Button3dDeployFailureType button_3d_deploy_failure_type;
        private AudioClip[] _button_3d_deployFailure;

        [Flags]
        public enum Button3dDeployFailureType
        {
            A, B, C
        }

        [Header("9. 게임시작 버튼을 누를 때"), AssetName("UI_Btn_GameStart.wav")]
        public AudioClip button_gameStage;

        [Header("10. 스킬 슬롯 자리가 임시로 바뀔 때마다"), AssetName("UI_Skill_Moving.wav")]
        public AudioClip skill_moving;

        [Header("11. 스킬 슬롯을 집었을 때"), AssetName("UI_Skill_Activated.wav")]
        public AudioClip skill_picked;
        
        [Header("12. 대기 상태였던 스킬 슬롯들이 활성화 상태로 전환될 때"), AssetName("UI_Skill_Confirmed.wav")]
        public AudioClip skill_activated;

        [Header("13. 유닛 / 타워 업그레이드에 성공할 때"), AssetName("UI_Upgrade_General.wav")]
        public AudioClip upgrade_general;

        [Header("14. Ready.."), AssetName("UI_Msg_Ready.wav")]
        public AudioClip ingame_ready;

        [Header("15. Start!"), AssetName("UI_Msg_Start.wav")]
        public AudioClip ingame_start;

        [Header("16. 기어 업그레이드에 성공할 때"), AssetName("UI_Upgrade_Gear.wav")]
        public AudioClip ingame_upgradeGear;

        [Header("17. '이제 이 기능을 사용할 수 있다'고 알릴 때"), AssetName("UI_Msg_FunctionEnabled.wav")]
        public AudioClip ingame_functionEnabled;

        [Header("18. 스테이지 클리어 성공 UI 등장 시"), AssetName("UI_Pop_StageCleard_001.wav")]
        public AudioClip ingame_pop_stageWin_1;
        [AssetName("UI_Pop_StageCleard_002.wav")]
        public AudioClip ingame_pop_stageWin_2;
        [AssetName("UI_Pop_StageCleard_003.wav")]
        public AudioClip ingame_pop_stageWin_3;
        /// <summary>
        /// Resolved by the switch in get_ingame_pop_stageWin rather than by an array: A gives
        /// ingame_pop_stageWin_1, B gives ingame_pop_stageWin_2 and C gives ingame_pop_stageWin_3.
        /// </summary>
        public StageWinType ingame_pop_stageWinType;

        [Flags]
        public enum StageWinType
        {
            A, B, C
        }

        [Header("19. 스테이지 클리어 실패 UI 등장 시"), AssetName("UI_Pop_StageFailed_001.wav")]
        public AudioClip ingame_pop_stageLose_1;
        [AssetName("UI_Pop_StageFailed_002.wav")]
        public AudioClip ingame_pop_stageLose_2;
        [AssetName("UI_Pop_StageFailed_003.wav")]
        public AudioClip ingame_pop_stageLose_3;
        public StageLoseType ingame_pop_stageLoseType;

        [Flags]
        public enum StageLoseType
        {
            A, B, C
        }

        [Header("20. 스테이지 클리어 성공->별이 박힐 때(1개씩, 총 3개)"), AssetName("UI_Pop_Star.wav")]
        public AudioClip ingame_pop_star;

        [Header("21. 스테이지 클리어 성공->새로운 유닛 언락 알릴 때"), AssetName("UI_Pop_NewUnit_001.wav")]
        public AudioClip ingame_pop_newUnit_1;
        [AssetName("UI_Pop_NewUnit_002.wav")]
        public AudioClip ingame_pop_newUnit_2;
        public NewUnitType ingame_pop_newUnitType;

        [Flags]
        public enum NewUnitType
        {
            A, B
        }

        [Header("22. 게임 승리 후 폭죽 터질 때"), AssetName("UI_Firework_Explosion_001.wav")]
        public AudioClip ingame_firework_explosion_1;
        [AssetName("UI_Firework_Explosion_002.wav")]
        public AudioClip ingame_firework_explosion_2;

        [Header("23. 결산에서 돈 오를 때"), AssetName("UI_Increase_Money_002.wav")]
        public AudioClip ingame_increase_money;

        [Header("24. 결산에서 새로 얻은 별 날아갈 때"), AssetName("UI_Moving_NewStar.wav")]
        public AudioClip ingame_moving_newStar;

        [Header("25. 결산에서 별 갯수 오를 때"), AssetName("UI_Increase_StarSum.wav")]
        public AudioClip ingame_increase_starSum;

        [Header("26. 결산에서 별 게이지 오를 때"), AssetName("UI_Increasing_Gauge.wav")]
        public AudioClip ingame_increasing_gauge;

        [Header("27. 결산에서 게이지 다 찼을 때"), AssetName("UI_Gauge_Full.wav")]
        public AudioClip ingame_gauge_full;

        [Header("28. 2D 버튼 나올 때"), AssetName("UI_Btn_2D_Appear.wav")]
        public AudioClip button_2d_appear;

        [Header("29. 결산 화면 닫힐 때 1"), AssetName("UI_Close_ResultUI_000.wav")]
        public AudioClip ingame_close_resultUI_1;

		[Header("30. 결산 화면 닫힐 때 2"), AssetName("UI_Close_ResultUI_001.wav")]
        public AudioClip ingame_close_resultUI_2;

        [Header("31. 결산 화면 별 다모았을 때"), AssetName("UI_Pop_PerfectStar.wav")]
        public AudioClip ingame_pop_perfectStar;

        /// <summary>
        /// Keys for GetClip. None is 0 and main_gameLogo is 1, and every later member takes the
        /// next integer, so ingame_pop_perfectStar is 33 and the clips array needs at least 34
        /// slots. A new member also needs an assignment in GetClip; otherwise its slot stays null
        /// and trips the assertion there.
        /// </summary>
        [Flags]
        public enum AudioClipType
        {
            None = 0,
            main_gameLogo = 1,
            main_initiate,
            button_rollover,
            button_click_1,
            button_click_2,
			button_click_3,
			button_2d,
			pop_2d,
			button_3d_grab,
            button_3d_deployFailure,
            button_gameStage,
            skill_moving,
            skill_picked,
            skill_activated,
            upgrade_general,
            ingame_ready,
            ingame_start,
            ingame_upgradeGear,
            ingame_functionEnabled,
            ingame_pop_stageWin,
            ingame_pop_stageLose,
            ingame_pop_star,
            ingame_pop_newUnit,
            ingame_firework_explosion,
            ingame_increase_money,
            ingame_moving_newStar,
            ingame_increase_starSum,
            ingame_increasing_gauge,
            ingame_gauge_full,
            button_2d_appear,
            ingame_close_resultUI_1,
            ingame_close_resultUI_2,
            ingame_pop_perfectStar,
        }

        /// <summary>
        /// Exists so GetClip can read TotalCount from EnumExtensions over AudioClipType to size the
        /// lookup array.
        /// </summary>
        private class AudioClipTypeExtensions : EnumExtensions<AudioClipType>
        {
        }

        /// <summary>
        /// Returns null for None without building the table. For example, on the first call slot 7
        /// (button_2d) receives get_button_2d() using the button_2d_type of that moment. Changing
        /// button_2d_type afterwards does not change what GetClip(button_2d) returns, whereas
        /// calling get_button_2d directly reads the selector every time.
        /// </summary>
        public AudioClip GetClip(AudioClipType t)
        {
            if (t == AudioClipType.None)
                return null;

            if (clips == null)
            {
                clips = new AudioClip[AudioClipTypeExtensions.TotalCount];

            	clips[(int)AudioClipType.main_gameLogo] = main_gameLogo;
            	clips[(int)AudioClipType.main_initiate] = main_initiate;
            	// Variant groups are resolved here once, so the selector values in effect at this
            	// first call are frozen into the table.
            	clips[(int)AudioClipType.button_rollover] = get_button_rollover();
            	clips[(int)AudioClipType.button_click_1] = button_click_1;
            	clips[(int)AudioClipType.button_click_2] = button_click_2;
				clips[(int)AudioClipType.button_click_3] = button_click_3;
				clips[(int)AudioClipType.button_2d] = get_button_2d();
            	clips[(int)AudioClipType.pop_2d] = pop_2d;
            	clips[(int)AudioClipType.button_3d_grab] = button_3d_grab;
            	clips[(int)AudioClipType.button_3d_deployFailure] = get_button_3d_deployFailure();
                clips[(int)AudioClipType.button_gameStage] = button_gameStage;
                clips[(int)AudioClipType.skill_moving] = skill_moving;
                clips[(int)AudioClipType.skill_picked] = skill_picked;
                clips[(int)AudioClipType.skill_activated] = skill_activated;
                clips[(int)AudioClipType.upgrade_general] = upgrade_general;
                clips[(int)AudioClipType.ingame_ready] = ingame_ready;
                clips[(int)AudioClipType.ingame_start] = ingame_start;
                clips[(int)AudioClipType.ingame_upgradeGear] = ingame_upgradeGear;
                clips[(int)AudioClipType.ingame_functionEnabled] = ingame_functionEnabled;
                clips[(int)AudioClipType.ingame_pop_stageWin] = get_ingame_pop_stageWin();
                clips[(int)AudioClipType.ingame_pop_stageLose] = get_ingame_pop_stageLose();
                clips[(int)AudioClipType.ingame_pop_star] = ingame_pop_star;
                clips[(int)AudioClipType.ingame_pop_newUnit] = get_ingame_pop_newUnit();
                // Random.Range runs only during this build, so GetClip returns the same firework
                // clip for as long as the table exists.
                clips[(int)AudioClipType.ingame_firework_explosion] = get_ingame_firework_explosion();
                clips[(int)AudioClipType.ingame_increase_money] = ingame_increase_money;
                clips[(int)AudioClipType.ingame_moving_newStar] = ingame_moving_newStar;
                clips[(int)AudioClipType.ingame_increase_starSum] = ingame_increase_starSum;
                clips[(int)AudioClipType.ingame_increasing_gauge] = ingame_increasing_gauge;
                clips[(int)AudioClipType.ingame_gauge_full] = ingame_gauge_full;
            	clips[(int)AudioClipType.button_2d_appear] = button_2d_appear;
            	clips[(int)AudioClipType.ingame_close_resultUI_1] = ingame_close_resultUI_1;
                clips[(int)AudioClipType.ingame_close_resultUI_2] = ingame_close_resultUI_2;
                clips[(int)AudioClipType.ingame_pop_perfectStar] = ingame_pop_perfectStar;
            }

            // A value outside the array, such as an integer cast above the enum range, throws
            // IndexOutOfRangeException here.
            int i = (int) t;
            AudioClip k = clips[i];

            // An empty slot, from an unassigned Inspector field or an enum member not filled
            // above, logs an assertion failure where assertions are enabled, yet the null is still
            // returned.
            Debug.Assert(k != null);

            return k;
        }

        /// <summary>
        /// The clip list is cached on first use, while button_rollover_type is re-read on each
        /// call.
        /// </summary>
        public AudioClip get_button_rollover()
        {
            if(_button_rollover_list == null)
            {
                _button_rollover_list = new[]
			    {
				    button_rollover_0, 
				    button_rollover_1, 
				    button_rollover_2
				};
            }

			int i = (int)button_rollover_type;
			return _button_rollover_list[i];
        }

        public AudioClip get_button_2d()
        {
            if(_button_2d_list == null)
            {
                _button_2d_list = new[]
			    {
				    button_2d_0, 
				    button_2d_1, 
				    button_2d_2, 
				    button_2d_3, 
			    };
            }

            int i = (int)button_2d_type;
            return _button_2d_list[i];
        }

        public AudioClip get_button_3d_deployFailure()
        {
            if(_button_3d_deployFailure == null)
            {
                _button_3d_deployFailure = new[]
			    {
				    button_3d_deployFailure_0, 
				    button_3d_deployFailure_1, 
				    button_3d_deployFailure_2
				};
            }

            int i = (int)button_3d_deploy_failure_type;
            return _button_3d_deployFailure[i];
        }

        /// <summary>
        /// A selector value outside A to C falls through to the assertion and yields null instead
        /// of throwing.
        /// </summary>
        public AudioClip get_ingame_pop_stageWin()
        {
            switch (ingame_pop_stageWinType)
            {
            case StageWinType.A: return ingame_pop_stageWin_1;
            case StageWinType.B: return ingame_pop_stageWin_2;
            case StageWinType.C: return ingame_pop_stageWin_3;
            }

            Debug.Assert(false, "do not reach");
            return null;
        }

        public AudioClip get_ingame_pop_stageLose()
        {
            switch (ingame_pop_stageLoseType)
            {
            case StageLoseType.A: return ingame_pop_stageLose_1;
            case StageLoseType.B: return ingame_pop_stageLose_2;
            case StageLoseType.C: return ingame_pop_stageLose_3;
            }

            Debug.Assert(false, "do not reach");
            return null;
        }

        public AudioClip get_ingame_pop_newUnit()
        {
            // A 유닛: Pop_NewUnit_001
            // B 유닛: Pop_NewUnit_002

            switch (ingame_pop_newUnitType)
            {
            case NewUnitType.A: return ingame_pop_newUnit_1;
            case NewUnitType.B: return ingame_pop_newUnit_2;
            }

            Debug.Assert(false, "do not reach");
            return null;
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so i is 0 or 1 with equal
        /// chance, and a new choice is made on every direct call.
        /// </summary>
        public AudioClip get_ingame_firework_explosion()
        {
            int i = UnityEngine.Random.Range(0, 2);

            if (i == 0)
                return ingame_firework_explosion_1;

            return ingame_firework_explosion_2;
        }
    }
}
