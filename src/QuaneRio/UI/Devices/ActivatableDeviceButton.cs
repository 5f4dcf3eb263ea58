/*
 * Wraps another IDeviceButton so its clicks can be muted: while ClickEnabled is false, IsDown,
 * IsUp and IsHold all return false without polling the wrapped button.
 */
using UnityEngine;

namespace Assets.QuaneRio.UI.Devices
{
	[System.Serializable]
	public class ActivatableDeviceButton : IDeviceButton
	{
		public ActivatableDeviceButton(IDeviceButton button)
		{
            Debug.Assert(button != null);
			_button = button;
            ClickEnabled = true;
		}

		IDeviceButton _button;

		/// <summary>
		/// Write-only; it swaps the wrapped button and keeps the current ClickEnabled value.
		/// </summary>
		public IDeviceButton Button {
			set {
                Debug.Assert(value != null);
				_button = value;
			}
		}

		[SerializeField]
		bool _clickEnabled = true;

		public bool ClickEnabled
		{
			get {return _clickEnabled;}
			set {_clickEnabled = value;}
		}

		public bool IsDown()
		{
			return (ClickEnabled ?_button.IsDown() : false);
		}
			
		public bool IsUp()
		{
			return (ClickEnabled ?_button.IsUp() : false);
		}

		public bool IsHold()
		{
			return (ClickEnabled ?_button.IsHold() : false);
		}
	}
}
