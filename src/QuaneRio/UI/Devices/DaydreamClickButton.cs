/*
 * Maps the controller click button onto IDeviceButton by reading GvrController's press, hold and
 * release flags for the current frame.
 */
using UnityEngine;
using Zenject;

namespace Assets.QuaneRio.UI.Devices
{
	class DaydreamClickButton : IDeviceButton
	{
		public DaydreamClickButton()
		{
		}

		public bool IsDown()
		{
			return GvrController.ClickButtonDown;
		}

		public bool IsHold()
		{
			return GvrController.ClickButton;
		}

		public bool IsUp ()
		{
			return GvrController.ClickButtonUp;
		}
	}
}
