/*
 * Drives the pre-combat board that shows the stage number and a start prompt. Its texts are
 * rebuilt on every language change through a LanguageSelector subscription held from Awake to
 * OnDestroy, and once more on each BeginEnter. BeginEnter also stores the current star total on
 * the manager. ShowStartBoard and ChangeToStart play the board's animations and finish only when
 * playback stops.
 */
using Assets.QuaneRio.M17N;
using Assets.Game.DataSheets;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using System.Collections;
using System.Text;
using TMPro;
using UnityEngine;

namespace Assets.Game.UI.Combat.Panels
{
	public class CombatReadyView : InGameView
	{
		public TMP_Text stageNumText;
		public TMP_Text startText;
		[SerializeField] Animation anim;

		MultiLanguageText multiLangText_ready;
		MultiLanguageText multiLangText_go;

		#region Unity Events

		private void Awake() {
			LanguageSelector.OnLanguageChanged += OnLanguageChanged;
		}

		private void OnDestroy() {
			LanguageSelector.OnLanguageChanged -= OnLanguageChanged;
		}

		void OnLanguageChanged(LanguageType lang) {

			LocalizationOffsetSettings offsetSettings = LocalizationOffsetSettings.CurrentConfig;

			if (multiLangText_ready == null) {
				multiLangText_ready = MultiLanguageText.Create(stageNumText);
			}
			multiLangText_ready.fontSizeDelta = offsetSettings.fontSizeDelta_common;
			multiLangText_ready.textOffsetY = offsetSettings.textOffsetY_title;

		    // The title is the localized "ingame_stage" text, a space and the stage number; stage
		    // 12 gives that text followed by " 12".
		    int stageNum = LaunchableStageRegistry.Current.StageKey.WorldStageNumber;
			StringBuilder buffer = new StringBuilder();
			string localized = LocalizationTable.Instance.Get("ingame_stage");
			buffer.Append(localized);
			buffer.Append(" ");
			buffer.Append(stageNum);
			multiLangText_ready.UpdateText(buffer.ToString(), FontAssetType.EntityName);

			// The wrapper is passed by ref, and Refresh reapplies the text after the size and
			// offset values below are set.
			MultiLanguageText.GetOrCreate(startText, "ingame_go", FontAssetType.EntityName, ref multiLangText_go);
			multiLangText_go.fontSizeDelta = offsetSettings.fontSizeDelta_common;
			multiLangText_go.textOffsetY = offsetSettings.textOffsetY_title;
			multiLangText_go.Refresh();
		}

		#endregion

		/// <summary>
		/// 初期化。（1回コール）
		/// </summary>
		public override void Initialize(CombatUIManager mgr)
		{
			// Replaces any serialized anim with the first Animation on this object or its
			// children; both board coroutines play through it.
			anim = GetComponentInChildren<Animation>();
		}

		/// <summary>
		/// 進入　（毎回コール）
		/// </summary>
		public override IEnumerator BeginEnter(CombatUIManager mgr)
		{
			gameObject.SetActive(true);
			// Stores the star total from before combat on the manager's PrevTotalStarCount.
			mgr.PrevTotalStarCount = StarCounter.Instance.GetCurrentCount();

			OnLanguageChanged(LanguageSelector.Current);

            yield break;
		}

		/// <summary>
		/// 退出　（毎回コール）
		/// </summary>
		public override IEnumerator BeginExit(CombatUIManager mgr)
		{
			gameObject.SetActive(false);
			
			yield break;
		}

		#region StartBoard : 첫 시작 시 StartBoard를 켜주는 부분
		public IEnumerator ShowStartBoard()
		{
            // Waits one second before the board appears.
            yield return new WaitForSeconds(1f);

			anim.Play("StartBoard_Show");
			while(anim.isPlaying) {
				yield return null;
			}
		}

		public IEnumerator ChangeToStart()
		{
			anim.Play("StartBoard_Change");
			while (anim.isPlaying)
			{
				yield return null;
			}
		}
        #endregion

			

		/// <summary>
		/// Handles back button pressed.
		/// </summary>
		/// <returns>a bool value about the event is swallowed</returns>
		public override bool OnBackButtonPressed() 
		{
			return false;
		}

    }
}
