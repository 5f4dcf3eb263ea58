/*
 * Reads one InControl control type from whatever device InputManager currently reports as active,
 * so the same key follows a change of gamepad. WasPressed, IsPressed and WasReleased supply down,
 * hold and up.
 */
using UnityEngine;
using InControl;

namespace Assets.QuaneRio.UI.Devices
{
	class InControlButton : IDeviceButton
	{
		private InControl.InputControlType ctrltype;

		public InControlButton(InputControlType ctrltype)
		{
			this.ctrltype = ctrltype;
		}

		InputControl GetControl()
		{
			var device = InputManager.ActiveDevice;
			return device.GetControl(ctrltype);
		}

		public bool IsDown()
		{
			return GetControl().WasPressed;
		}

		public bool IsHold()
		{
			return GetControl().IsPressed;
		}

		public bool IsUp()
		{
			return GetControl().WasReleased;
		}
	}
}
