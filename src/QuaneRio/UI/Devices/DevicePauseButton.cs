/*
 * Pause button that follows gamepad connection. Any InControl device attach switches btntype to
 * Gamepad, any detach switches it back to Null, and IsFired polls the button in the slot that
 * btntype selects. Awake runs Initialize, which registers the single Instance, fills the slots and
 * subscribes to InputManager events. OnDestroy clears Instance and unsubscribes.
 */
using UnityEngine;
using InControl;
using Zenject;
using Vexe.Runtime.Types;
using System;
using Assets.QuaneRio.Utils;

namespace Assets.QuaneRio.UI.Devices
{
	public class DevicePauseButton : BaseBehaviour, IInitializable
	{
		public static DevicePauseButton Instance { get; private set; }

		void Awake()
		{
			Initialize();
		}

		void OnDestroy()
		{
			Debug.Assert(Instance == this);
			Instance = null;
			InputManager.OnDeviceAttached -= InputManager_OnDeviceAttached;
			InputManager.OnDeviceDetached -= InputManager_OnDeviceDetached;
			InputManager.OnActiveDeviceChanged -= InputManager_OnActiveDeviceChanged;
		}

		/// <summary>
		/// The values double as indices into buttons: Null picks slot 0 and Gamepad picks slot 1.
		/// </summary>
		[Flags]
		enum ButtonType
		{
			Null	= 0,
			Gamepad = (1 << 0),
		}

		class ButtonTypeExtensions : EnumExtensions<ButtonType> {}

		[SerializeField]
		ButtonType btntype;

		IDeviceButton[] buttons;

		public InputControlType gamepad_key = InputControlType.Start;

        /// <summary>
        /// True only while a gamepad is the selected source.
        /// </summary>
        public bool Available
        {
            get { return btntype != ButtonType.Null; }
        }

		void InputManager_OnActiveDeviceChanged(InputDevice dev)
		{

		}

		void InputManager_OnDeviceDetached(InputDevice dev)
		{
			btntype = DevicePauseButton.ButtonType.Null;
		}

		void InputManager_OnDeviceAttached(InputDevice dev)
		{
			btntype = DevicePauseButton.ButtonType.Gamepad;
		}

        IDeviceButton Button
        {
            get { return buttons[(int)btntype]; }
        }

        bool _clickEnabled = true;
        public bool ClickEnabled
        {
            get { return _clickEnabled; }
            set { _clickEnabled = value; }
        }

        /// <summary>
        /// Reports a release this frame, not a press. With btntype Gamepad, Button is buttons[1],
        /// the InControl Start control; with Null it is the NullButton, which never fires.
        /// </summary>
        public bool IsFired()
        {
            if (!_clickEnabled)
            {
                return _clickEnabled;
            }

            if (Button.IsUp())
            {
                return true;
            }

            return false;
        }

        public void Initialize()
        {
            Debug.Assert(Instance == null);
            Instance = this;

            buttons = new IDeviceButton[ButtonTypeExtensions.TotalCount];
            buttons[0] = NullButton.Null;
            buttons[1] = new InControlButton(gamepad_key);

            InputManager.OnDeviceAttached += InputManager_OnDeviceAttached;
            InputManager.OnDeviceDetached += InputManager_OnDeviceDetached;
            InputManager.OnActiveDeviceChanged += InputManager_OnActiveDeviceChanged;
        }
	}
}
