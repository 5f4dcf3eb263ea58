/*
 * Each frame while enabled, the button checks whether its own GameObject is among the raycast hits
 * the shared HoverableButtonManager collected. It fires hover-enter and hover-exit when that state
 * changes, and while hovered it forwards the submit device's down and up as click events. The
 * manager is fetched in Start, so hover reads false until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.QuaneRio.UI.Buttons
{
	public class HoverableButton : BaseBehaviour
	{
		#region delegates

		public delegate void ClickEvent();
		public delegate void HoverEnterEvent();
		public delegate void HoverExitEvent();

		#endregion

		#region properties

		protected Transform tr;

		#endregion

		#region events

		public ClickEvent onClick;
		public ClickEvent onClickUp;
		public HoverEnterEvent onHoverEnter;
		public HoverExitEvent onHoverExit;

		#endregion

		#region private properties

		HoverableButtonManager mgr;
		Coroutine tickCoroutine;
		bool prevHover;
		bool currHover;

		public string UILayerName = "UI";
		int button_LayerMask = -1;
		static int HighPriorityUILayerMask;
		static int UILayerMask;

		#endregion

		#region invoke

		void InvokeClick()
		{
			if (onClick != null) {
				onClick();
			}
		}

		void InvokeClickUp()
		{
			if (onClickUp != null) {
				onClickUp();
			}
		}

		void InvokeHoverEnter()
		{
			if (onHoverEnter != null) {
				onHoverEnter();
			}
		}

		void InvokeHoverExit()
		{
			if (onHoverExit != null) {
				onHoverExit();
			}
		}

		#endregion

		#region unity events

		void Awake()
		{
			tr = GetComponent<Transform>();

			// These masks are static and shared by every button, and each Awake rewrites them.
			// They hold a single bit, 1 << layer, because later checks compare them by equality.
			HighPriorityUILayerMask = 1 << LayerMask.NameToLayer("High_Priority_UI");
			UILayerMask = 1 << LayerMask.NameToLayer("UI");

			// When UILayerName is "UI", this mask equals UILayerMask, and GetCurrentHover then
			// yields to any High_Priority_UI hit.
			button_LayerMask = 1 << LayerMask.NameToLayer(UILayerName);
		}

		void Start()
		{
			mgr = HoverableButtonManager.Instance;
			Debug.Assert(mgr != null, "Cannot found Manager");
		}

		void OnEnable()
		{
			tickCoroutine = StartCoroutine(BeginTick());
		}

		void OnDisable()
		{
			StopCoroutine(tickCoroutine);
		}

		#endregion

		IEnumerator BeginTick()
		{
			while (true) {
				Tick();
				yield return null;
			}
		}

		void Tick()
		{
			// Comparing with the previous frame makes the events edge-triggered: false to true
			// fires enter, true to false fires exit, and an unchanged state fires nothing.
			currHover = GetCurrentHover();
			if (prevHover == false &&
			    currHover == true) {
				InvokeHoverEnter();
			}
			if (prevHover == true &&
			    currHover == false) {
				InvokeHoverExit();
			}

			var submit = Devices.DeviceSubmitButton.Instance;
			// Hover is computed before the submit check, so a press on the same frame the pointer
			// arrives still counts as a click.
			if (submit != null &&
			    currHover) {
				if (submit.IsDown()) {
					InvokeClick();
				}
				if (submit.IsUp()) {
					InvokeClickUp();
				}
			}
			// Stored last, so the next Tick can detect a transition.
			prevHover = currHover;
		}

		bool GetCurrentHover()
		{
			if (mgr == null) {
				return false;
			}

			// find active screen object
			var rayDistances = mgr.RaycastResults;

			// if selector raised is Universal UI
			if (button_LayerMask == UILayerMask) {
				// if there is ANY High Priority UI, current hovering is always false
				for (int i = 0; i < rayDistances.Count; i++) {
					var raydist = rayDistances[i];
					// Each hit's layer is turned into a single bit so it can be compared with the
					// stored masks.
					int objMask = 1 << raydist.layer;
					if (objMask == HighPriorityUILayerMask) {
						return false; // see above comment
					}
				}
			}

			// same object
			for (int i = 0; i < rayDistances.Count; i++) {
				// Hits are matched by exact GameObject, so a hit on a child or parent object does
				// not count as hovering this button.
				if (rayDistances[i].gameObject == gameObject) {
					return true;
				}
			}

			return false;
		}
	}
}
