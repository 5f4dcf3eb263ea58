/*
 * Reads a named button from Unity's Input Manager: pressed this frame, held, or released this
 * frame.
 */
using UnityEngine;

namespace Assets.QuaneRio.UI.Devices
{
	class GenericButton : IDeviceButton
	{
		private string buttonName;

		public GenericButton(string name)
		{
			buttonName = name;
		}

		public bool IsDown()
		{
			return Input.GetButtonDown(buttonName);
		}

		public bool IsHold()
		{
			return Input.GetButton(buttonName);
		}

		public bool IsUp()
		{
			return Input.GetButtonUp(buttonName);
		}
	}
}
