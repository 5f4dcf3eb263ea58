/*
 * Maps the controller app button onto IDeviceButton: pressed this frame, held, or released this
 * frame, as read from GvrController.
 */
using UnityEngine;
using Zenject;

namespace Assets.QuaneRio.UI.Devices
{
	class DaydreamAppButton : IDeviceButton
	{
		public DaydreamAppButton()
		{
		}

		public bool IsDown()
		{
			return GvrController.AppButtonDown;
		}

		public bool IsHold()
		{
			return GvrController.AppButton;
		}

		public bool IsUp ()
		{
			return GvrController.AppButtonUp;
		}
	}
}
