/*
 * This is a singleton that keeps a reusable list of UI raycast hits from the shared pointing
 * raycast and refreshes it once per frame. It also stamps the unscaled time of each refresh.
 * HoverableButton instances read this list to decide hover. The first tick waits until Start has
 * obtained the raycast source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.UI.Cameras;
using Vexe.Runtime.Types;
using Zenject;
using Assets.QuaneRio.Utils;

namespace Assets.QuaneRio.UI.Buttons
{
	class HoverableButtonManager : BaseBehaviour
	{
		#region properties

		public static HoverableButtonManager Instance { get; private set; }

		#endregion

		#region initializes

		void RegisterSingleton(HoverableButtonManager mgr)
		{
			// Registration runs from both Awake and the Zenject Construct, in either order, so
			// registering the same instance again is a no-op. A different second instance trips
			// the assertion, and the first one stays registered.
			if (Instance == null) {
				Instance = mgr;
			} else {
				if (Instance == mgr) {
					// maybe awake -3-> construct execution?
					return;
				} else {
					// singleton is not cool
					Debug.Assert(false, "already singleton registered!");
				}
			}
		}

		[Inject]
		public void Construct()
		{
			RegisterSingleton(this);
		}

		void Awake()
		{
			RegisterSingleton(this);
		}

		void OnDestroy()
		{
			Instance = null;
		}

		#endregion

		#region exposition

		float _lastFrameTime;
		public float LastFrameTime {
			get {
				return _lastFrameTime;
			}
		}

		List<SimpleRaycastResult> raycastResultCache = new List<SimpleRaycastResult>(8);
		public List<SimpleRaycastResult> RaycastResults {
			get {
				// The cached field is passed by ref to FindAnyUI on every Tick, so its contents
				// reflect only the latest frame.
				return raycastResultCache;
			}
		}

		IPointingRaycast camRaycast;

		#endregion

		#region unity events

		void Start()
		{
			camRaycast = SharedPointingRaycast.Instance;
			Debug.Assert(camRaycast != null, "cannot find camera raycast");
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

		#region update

		Coroutine tickCoroutine;

		IEnumerator BeginTick()
		{
			// wait condition
			while (CheckTickCoroutineCondition() == false) {
				yield return null;
			}

			while (true) {
				Tick();
				yield return null;
			}
		}

		bool CheckTickCoroutineCondition()
		{
			if (camRaycast == null) {
				return false;
			}

			return true;
		}

		void Tick()
		{
			// Unscaled time keeps advancing while Time.timeScale is 0.
			_lastFrameTime = Time.unscaledTime;

			var result = camRaycast.FindAnyUI(ref raycastResultCache);
		}

		#endregion
	}
}
