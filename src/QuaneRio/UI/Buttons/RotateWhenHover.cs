/*
 * While the shared pointing raycast reports this object as the UI under the pointer, the object
 * spins about its own up axis at a fixed number of degrees per second.
 */
using System.Collections;
using UnityEngine;
using Assets.Game.UI.Cameras;

namespace Assets.QuaneRio.UI.Buttons
{
	class RotateWhenHover : MonoBehaviour
	{
		#region reference

		IPointingRaycast camRaycast;
		Transform tr;

		#endregion

		#region unity events

		void Awake()
		{
			tr = GetComponent<Transform>();
		}

		void Start()
		{
			camRaycast = SharedPointingRaycast.Instance;
			Debug.Assert(camRaycast != null, "cannot find camera raycast");
		}

		void OnEnable()
		{
			StartCoroutine(BeginUpdate());
		}

		void OnDisable()
		{
			// This stops every coroutine on this component, not only the update loop.
			StopAllCoroutines();
		}

		#endregion

		public float hoverRotatingSpeed = 60f;

		#region update

		IEnumerator BeginUpdate()
		{
			while (true) {
				Tick();
				yield return null;
			}
		}

		void Tick()
		{
			// OnEnable starts the loop before Start assigns camRaycast, so early frames return
			// here.
			if (camRaycast == null) {
				return;
			}

			RaycastHit tempHit;
			var obj = camRaycast.FindUI(out tempHit);

			var delta = Time.deltaTime;

			if (obj == gameObject) {
				// The speed is in degrees per second: at 60 with a delta of 0.016, the object
				// turns 0.96 degrees this frame. Multiplying on the right applies the turn about
				// the object's local up axis.
				var rotation = Quaternion.AngleAxis(hoverRotatingSpeed * delta, Vector3.up);
				tr.localRotation = tr.localRotation * rotation;
			}
		}

		#endregion
	}
}
