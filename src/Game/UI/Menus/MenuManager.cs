/*
 * Drives the main menu as a stack of menu states: the top of uiStack is the current state, and
 * each state indexes a view in allViews. Start fills allViews, initializes each connected view and
 * enters the state chosen by the static DirectAccessState. Transitions run as coroutines that push
 * or swap the stack entry, then run the old view's exit before the new view's enter. Awake and
 * OnDestroy keep a single static Instance. The dev menu is injected and shown as a modal through
 * UIManager.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Devices;
using Assets.Game.Installers.Sounds;
using Assets.Game.Sounds;
using Assets.Game.UI.Menus.Extra;
using Assets.Game.UI.Menus.Option;
using Assets.Game.UI.Menus.Root;
using System.Collections;
using Vexe.Runtime.Types;
using Zenject;
using UnityEngine;

namespace Assets.Game.UI.Menus
{
	public class MenuStateTypeExtensions : EnumExtensions<MenuStateType> { }

	[DefineCategory("Devel", Pattern = "^dev_")]
	public class MenuManager : BaseBehaviour
	{
		public const MenuStateType DefaultDirectAccessState = MenuStateType.Title;

		/// <summary>
		/// Read only in Start: Title, Root and Manage are handled there, and any other value hits
		/// the assert and enters no state.
		/// </summary>
		public static MenuStateType DirectAccessState = MenuStateType.Title;

		public static MenuManager Instance { get; private set; }

		private void Awake()
		{
			Debug.Assert(Instance == null);
			Instance = this;

			obj_option.SetActive(false);
			obj_reset.SetActive(false);
		}

		private void OnDestroy()
		{
			Debug.Assert(Instance == this);
			Instance = null;
		}

		public AbstractMenuView title;

		public RootMenuView root;

		public AbstractMenuView manage;

		public GameObject obj_option;

		public GameObject obj_reset;

		public AbstractDevMenuView dev;

		private AbstractMenuView[] allViews;

		[SerializeField]
		private MyStack<MenuStateType> uiStack = new MyStack<MenuStateType>(4, false);

		[ReadonlyExposeProperty]
		public MenuStateType CurrentState
		{
			get
			{
				if (uiStack.Count == 0) {
					return MenuStateType.None;
				}
				else {
					return uiStack.Peek();
				}
			}
		}

		public AbstractMenuView CurrentView
		{
			get
			{
				return this.allViews[(int)CurrentState];
			}
		}

		public int StackCount
		{
			get
			{
				return uiStack.Count;
			}
		}

		[Inject]
		private void Construct(SoundEffectAssets ses, DevRootMenuView dev)
		{
			this.dev = dev;
		}

		public void ShowDevMenu()
		{
			UIManager ux = UIManager.Instance;
			ux.PushModal(dev);
		}

		private void Start()
		{
			Debug.Assert(title != null, "title not connected");
			Debug.Assert(root != null, "root not connected");

			// Sized to the enum count and indexed by each state's int value; states without a view
			// stay null and are skipped by the loops.
			allViews = new AbstractMenuView[EnumExtensions<MenuStateType>.TotalCount];
			allViews[(int)MenuStateType.Title] = title;
			allViews[(int)MenuStateType.Root] = root;
			allViews[(int)MenuStateType.Manage] = manage;

			UIManager ux = UIManager.Instance;
			Debug.Assert(ux != null, "Cannot find UIManager");
			foreach (AbstractMenuView v in allViews) {
				if (v == null) continue;

				v.Initialize(ux, this);
			}

			switch (DirectAccessState) {
				case MenuStateType.Title:
					EnterFirstState(DirectAccessState);
					break;
				case MenuStateType.Root:
					ForceTransitRoot();
					break;
				case MenuStateType.Manage:
					ForceTransitManage();
					break;
				default:
					Debug.Assert(false, "transition is not defined");
					break;
			}

			dev.Initialize(ux);
			dev.gameObject.SetActive(false);
		}

		public void PlayBackButtonClip(Vector3 pos)
		{
			ISoundEffectService ss = SFXServiceLocator.GetService();
			ss.Play_BackButton(pos);
		}
		
		public IEnumerator BeginPopCurrentState()
		{
			// Going back needs at least two entries; with one or none, the device button service
			// is told there is no history left.
			if (uiStack.Count <= 1) {
				IDeviceButtonService buttonService = DeviceButtonServiceLocator.GetService();
				buttonService.OnNoMoreHistoryLeft();
				yield break;
			}

			// Both entries are popped because BeginTransitState pushes next again. For [Title,
			// Root, Manage], this pops Manage and Root, then pushes Root back, leaving [Title,
			// Root] while Manage exits and Root enters.
			MenuStateType prev = uiStack.Pop();
			MenuStateType next = uiStack.Pop();
			yield return StartCoroutine(BeginTransitState(prev, next));
		}

		public void PopCurrentState()
		{
			StartCoroutine(BeginPopCurrentState());
		}

		public void DisableAllViews()
		{
			foreach (AbstractMenuView v in allViews) {
				if (v == null) continue;

				v.gameObject.SetActive(false);
			}
		}

		public void TransitState(MenuStateType next)
		{
			StartCoroutine(BeginTransitState(CurrentState, next));
		}

		private IEnumerator BeginTransitState(MenuStateType prev, MenuStateType next)
		{
			AbstractMenuView currState = allViews[(int)prev];
			AbstractMenuView nextState = allViews[(int)next];

			Debug.Assert(currState != null);
			Debug.Assert(nextState != null);

			// The count is taken before the push, and the assert afterwards expects exactly one
			// entry added, so a view's exit or enter must not change the stack.
			int prevStackCount = uiStack.Count;

			// The push happens before the exit and enter coroutines, so CurrentState already
			// reports next while they run.
			uiStack.Push(next);
			yield return StartCoroutine(currState.BeginExit(this));
			yield return StartCoroutine(nextState.BeginEnter(this));

			int nextStackCount = uiStack.Count;
			Debug.Assert(prevStackCount + 1 == nextStackCount);
		}

		public void ReplaceState(MenuStateType next)
		{
			StartCoroutine(BeginReplaceState(CurrentState, next));
		}

		private IEnumerator BeginReplaceState(MenuStateType prev, MenuStateType next)
		{
			AbstractMenuView currState = allViews[(int)prev];
			AbstractMenuView nextState = allViews[(int)next];

			Debug.Assert(currState != null);
			Debug.Assert(nextState != null);

			int prevStackCount = uiStack.Count;

			// Swaps the top entry and keeps the stack depth, so going back leads to the state
			// below the replaced one.
			uiStack.Pop();
			uiStack.Push(next);
			yield return StartCoroutine(currState.BeginExit(this));
			yield return StartCoroutine(nextState.BeginEnter(this));

			int nextStackCount = uiStack.Count;
			Debug.Assert(prevStackCount == nextStackCount);
		}

		public void EnterFirstState(MenuStateType state)
		{
			StartCoroutine(BeginEnterFirstState(state));
		}

		private IEnumerator WaitForSceneInitialize()
		{
			// Waits one frame before the first state is entered.
			yield return null;
		}

		private IEnumerator BeginEnterFirstState(MenuStateType state)
		{
			yield return WaitForSceneInitialize();

			DisableAllViews();
			AbstractMenuView next = allViews[(int)state];
			Debug.Assert(next != null);

			// The state is pushed only after its enter finishes, so during entry CurrentState
			// still reports whatever was on the stack before.
			yield return next.BeginEnter(this);
			uiStack.Push(state);
		}

		public void ForceTransitManage()
		{
			while (uiStack.Count > 0) {
				uiStack.Pop();
			}

			// Root is pushed under Manage so that popping from Manage returns to Root;
			// EnterFirstState puts Manage on top once it has entered.
			uiStack.Push(MenuStateType.Root);
			this.EnterFirstState(MenuStateType.Manage);
		}

		public void ForceTransitRoot()
		{
			while (uiStack.Count > 0) {
				uiStack.Pop();
			}

			this.EnterFirstState(MenuStateType.Root);
		}
	}
}
