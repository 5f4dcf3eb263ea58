/*
 * Coordinates the combat screens as a singleton. Each view sits in an array indexed by its
 * CombatUIStateType value, and SetState moves between views by running the current view's
 * BeginExit and then the next view's BeginEnter as coroutines. Construct receives the views
 * through Zenject, reparents them under this object and hides them. Awake builds the array, calls
 * Initialize once on each present view, hides them all and enters the serialized start state. Win
 * and lose transitions first cancel drags and disable combat input. PopupMenu and CloseMenu pause
 * and resume input and audio around the menu, then restore the state that was showing.
 */
using Assets.QuaneRio;
using Assets.Game.DataSheets;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Sounds;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Game.UI.Combat.Panels
{
	/// <summary>
	/// 전투의 모든 UI를 관리.
	/// </summary>
	public class CombatUIManager : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy; the assert in Awake expects only one instance at
		/// a time.
		/// </summary>
		public static CombatUIManager Instance;

		public InGameView[] Views {
			get {
				return views;
			}
		}

		// 뷰.
		[Header("Views")]
        [SerializeField]
        Panels.CombatReadyView ready;
        [SerializeField]
		InGameMenuView menu;
		// 메인
		[SerializeField]
		public Panels.CombatView combat;

        [SerializeField]
		Panels.CombatWinView win;
        [SerializeField]
		Panels.CombatLoseView lose;

		[Header("Input")]
		public CombatInputController[] inputControllers;

		// 리스트.
		private InGameView[] views;

		// 오디오.
		[Header("SE (From Zenject)")]
		[SerializeField] AudioClip popupOpenClip;
		[SerializeField] AudioClip popupCloseClip;

        /// <summary>
        /// Written by CombatReadyView.BeginEnter with the star total from before combat.
        /// </summary>
        public int PrevTotalStarCount;


        [Inject]
		public void Construct(
			UIClipAssets uiClips,
			Panels.CombatReadyView readyView,
			Panels.CombatWinView winView,
			Panels.CombatLoseView loseView,
			InGameMenuView menuView
		)
		{
			popupOpenClip = uiClips.pop_2d;
			// Clearing this means CloseMenu plays no closing sound after injection.
			popupCloseClip = null;

			ready = readyView;
			menu = menuView;

			win = winView;
			lose = loseView;

			InGameView[] _views = new InGameView[] { 
            readyView, menuView, winView, loseView };

			foreach (var it in _views)
			{
				// worldPositionStays keeps each view at its world position when it moves under
				// this object.
				it.transform.SetParent(transform, worldPositionStays: true);
				it.gameObject.SetActive(false);
			}
		}

		#region Unity Events

		private void Awake()
		{
			Debug.Assert(Instance == null);
			Instance = this;

			#region init fields.
			// Entries are indexed by the enum's int value. None (0) gets no view, so entering or
			// leaving None runs no panel coroutine.
			views = new InGameView[EnumExtensions<CombatUIStateType>.TotalCount];


            views[(int)CombatUIStateType.Ready] = ready;
			views[(int)CombatUIStateType.Combat] = combat;
			views[(int)CombatUIStateType.Menu] = menu;

			views[(int)CombatUIStateType.Finish_Win] = win;
			views[(int)CombatUIStateType.Finish_Lose] = lose;
			#endregion

			#region init  views
			foreach (var it in views)
			{
				if (it != null)
				{
					it.Initialize(this);
				}
			}
			#endregion

			HideAll();

			// Here next equals currState, so the same view runs BeginExit before its BeginEnter.
			SetState(currState);
		}

		private void OnDestroy()
		{
			Instance = null;
		}

		#endregion

		public void HideAll()
		{
			SetVisibleToAll(false);   
		}

		public void ShowAll()
		{
			SetVisibleToAll(true);
		}

		void SetVisibleToAll(bool visible)
		{
			foreach (var it in views)
			{
				if (it != null)
				{
					it.gameObject.SetActive(visible);
				}
			}
		}

		#region 상태 전환

		[SerializeField] CombatUIStateType currState;
        public float menuPopupDelay;

        public CombatUIStateType CurrentState {
			get {
				return currState;
			}
		}

        public Panels.CombatWinView SetAsWin()
        {
            // Drags are cancelled and controllers disabled before the result view starts entering.
            CombatInputController.CancelAllDrag();
            CombatInputController.SetEnableAllControllers(false);

            SetState(CombatUIStateType.Finish_Win);
			return win;
		}

		public Panels.CombatLoseView SetAsLose()
        {
            CombatInputController.CancelAllDrag();
            CombatInputController.SetEnableAllControllers(false);

            SetState(CombatUIStateType.Finish_Lose);
			return lose;
		}

		public Panels.CombatReadyView SetAsReady()
        {
            SetState(CombatUIStateType.Ready);
			return ready;
		}

		public Panels.CombatView SetAsCombat()
        {
            SetState(CombatUIStateType.Combat);
			return combat;
		}
        
        internal void SetState(CombatUIStateType next)
        {
            StartCoroutine(BeginSetState(next));
		}

		IEnumerator BeginSetState(CombatUIStateType next)
        {
            // currState changes only after both coroutines finish, so CurrentState reports the old
            // state for the whole transition. For example, Ready to Combat runs
            // views[1].BeginExit, then views[2].BeginEnter, then sets currState to 2.
            InGameView currPanel = views[(int)CurrentState];
            if (currPanel != null)
            {
				yield return StartCoroutine(currPanel.BeginExit(this));
			}
			InGameView nextPanel = views[(int)next];
			if (nextPanel != null)
            {
				yield return StartCoroutine(nextPanel.BeginEnter(this));
			}

			currState = next;
		}
		#endregion 상태 전환

		CombatUIStateType prevState;
		/// <summary>
		/// 메뉴를 팝업하고, 잠깐 정지.
		/// </summary>
		public void PopupMenu()
		{
            CombatInputController.CancelAllDrag();
            // Pushes the current input state; CloseMenu pops it, so the two calls must stay
            // paired.
            InputStateStack.Instance.PushState();
            CombatInputController.SetEnableAllControllers(false);
			SFXServiceLocator.GetService().PauseCombat();

			var pos = menu.transform.position;
			// Remembered so that CloseMenu can return to it.
			this.prevState = this.currState;
			SetState(CombatUIStateType.Menu);

			if (popupOpenClip != null) {
                // The open sound plays menuPopupDelay seconds later, at the menu position captured
                // before the switch.
                StartCoroutine(BeginDelayedSoundEffect(popupOpenClip, menuPopupDelay, pos));
            }
        }

		public void CloseMenu()
		{
			InputStateStack.Instance.PopState();
			SFXServiceLocator.GetService().UnPauseCombat();

			// Position of the view currently registered as current, taken before switching back.
			var pos = views[(int)CurrentState].transform.position;
			SetState(this.prevState);
			// After closing, prevState falls back to Menu, so it no longer names the restored
			// state.
			this.prevState = CombatUIStateType.Menu;
			if (popupCloseClip != null) {
                StartCoroutine(BeginDelayedSoundEffect(popupCloseClip, menuPopupDelay, pos));
            }
        }

		IEnumerator BeginDelayedSoundEffect(AudioClip clip, float delay, Vector3 pos)
		{
			yield return new WaitForSeconds(delay);
			SFXServiceLocator.GetService().PlayUI(clip, pos);
		}
	}
}
