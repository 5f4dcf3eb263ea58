/*
 * Maps touchpad contact onto IDeviceButton: touch started this frame, still touching, or touch
 * ended this frame, as read from GvrController.
 */
using UnityEngine;
using Zenject;

namespace Assets.QuaneRio.UI.Devices
{
	class DaydreamTouchButton : IDeviceButton
	{
		public DaydreamTouchButton()
		{
		}

		public bool IsDown()
		{
			return GvrController.TouchDown;
		}

		public bool IsHold()
		{
			return GvrController.IsTouching;
		}

		public bool IsUp ()
		{
			return GvrController.TouchUp;
		}
	}
}
