/*
 * Watches the "Cancel" input button for a long press. Once it has been held for threshold seconds,
 * the current IDeviceButtonService is asked to handle OnBackLongPress. A coroutine started in
 * OnEnable ticks the LongPressButton every frame, and OnDisable stops it.
 */
using UnityEngine;
using System.Collections;

namespace Assets.QuaneRio.UI.Devices
{
	class DeviceLongBackButton : MonoBehaviour
	{
		public const string ButtonName = "Cancel";

		/// <summary>
		/// Copied into the LongPressButton in Awake, so inspector edits made after that have no
		/// effect on a running object.
		/// </summary>
		[SerializeField]
		float threshold = 1;

		LongPressButton longPressButton;

		void Awake()
		{
			var button = new GenericButton(ButtonName);
			longPressButton = new LongPressButton(threshold, button);
			longPressButton.OnFire += OnLongPressFire;
		}

        Coroutine tickCoroutine;

        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginLongBackButtonTick());
        }

        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }

        IEnumerator BeginLongBackButtonTick()
        {
            // Waits until Awake has built longPressButton before ticking.
            while (!CheckTickCoroutineCondition())
            {
                yield return null;
            }

            while (true)
            {
                Tick();
                yield return null;
            }
        }

        bool CheckTickCoroutineCondition()
        {
            if (longPressButton == null)
            {
                return false;
            }
            return true;
        }

        void Tick()
		{
			longPressButton.Tick();
		}

		void OnLongPressFire()
		{
			Debug.Log("Show Device Menu");

			var dmgr = DeviceButtonServiceLocator.GetService() as IDeviceButtonService;
			dmgr.OnBackLongPress();
		}
	}
}
