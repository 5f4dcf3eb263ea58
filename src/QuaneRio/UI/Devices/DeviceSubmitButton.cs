/*
 * Submit button that routes IDeviceButton queries through one root wrapper. Type chooses the
 * wrapper's target: a named Unity input button for GearVR, an InControl gamepad key, or the
 * Daydream click button. Awake runs Initialize, which registers the single Instance, builds the
 * three wrappers, picks GearVR as the default or Daydream when the platform config and the runtime
 * environment both say Daydream, and then subscribes to InputManager events. After that, any
 * device attach selects Gamepad and any detach falls back to GearVR. OnDestroy clears Instance and
 * unsubscribes.
 */
using Assets.QuaneRio.UI.Devices;
using Assets.QuaneRio.Utils;
using InControl;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.QuaneRio.UI.Devices
{
	public class DeviceSubmitButton : MonoBehaviour, IDeviceButton, IInitializable
	{
		enum ButtonType
		{
			Null	= 0,
			GearVR	= (1 << 0),
			Gamepad	= (1 << 1),
			Daydream = 3,
		}

		public static DeviceSubmitButton Instance { get; private set; }
		public static ActivatableDeviceButton Gamepad
		{
			get {
				return Instance.button_gamepad;
			}
		}
		public static ActivatableDeviceButton GearVR
		{
			get {
				return Instance.button_gearvr;
			}
		}
		public static ActivatableDeviceButton Daydream
		{
			get {
				return Instance.button_daydream;
			}
		}

		void Awake ()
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

		[SerializeField]
		protected ActivatableDeviceButton button_gearvr;

		[SerializeField]
		protected ActivatableDeviceButton button_gamepad;

		[SerializeField]
		protected ActivatableDeviceButton button_daydream;


		public InputControlType gamepad_key = InputControlType.Action1;

		public string gearvr_buttonName = "Fire1";

		[SerializeField]
		ButtonType _btntype;
		ButtonType Type
		{
			get
			{
				return _btntype;
			}
			// Each case hands root one of the per-device wrappers, so every query passes two
			// ClickEnabled gates: root's own and the chosen wrapper's. Any other value leaves root
			// unchanged and trips the assert.
			set
			{
				_btntype = value;
				switch (_btntype) {
				case ButtonType.Null:
					root.Button = NullButton.Null; break;
				case ButtonType.GearVR:
					root.Button = button_gearvr; break;
				case ButtonType.Gamepad:
					root.Button = button_gamepad; break;
				case ButtonType.Daydream:
					root.Button = button_daydream; break;
				default:
					Debug.Assert(false, "do not reach");
					break;
				}
			}
		}

		[SerializeField]
		ActivatableDeviceButton root = new ActivatableDeviceButton(NullButton.Null);


		void InputManager_OnActiveDeviceChanged(InputDevice dev)
		{

		}

		void InputManager_OnDeviceDetached(InputDevice dev)
		{
			Type = DeviceSubmitButton.ButtonType.GearVR;
		}

		void InputManager_OnDeviceAttached(InputDevice dev)
		{
			Type = DeviceSubmitButton.ButtonType.Gamepad;
		}

        /// <summary>
        /// Mutes whichever device is current; the static Gamepad, GearVR and Daydream accessors
        /// mute a single device instead.
        /// </summary>
        public bool ClickEnabled
        {
            get {return root.ClickEnabled;}
            set {root.ClickEnabled = value;}
        }


		public bool IsDown()
		{			
			return root.IsDown();
		}
			

		public bool IsUp()
		{
			return root.IsUp();
		}

		public bool IsHold()
		{
			return root.IsHold();
		}

		public void Initialize()
		{
			Debug.Assert(Instance == null);
			Instance = this;

			Type = DeviceSubmitButton.ButtonType.Null;
			button_gamepad = new ActivatableDeviceButton
				(new InControlButton(gamepad_key));
			button_gearvr = new ActivatableDeviceButton
				(new GenericButton(gearvr_buttonName));
			button_daydream = new ActivatableDeviceButton
				(new DaydreamClickButton());

            // Type was set to Null just above, so GearVR becomes the default before the Daydream
            // check can override it.
            if (Type == ButtonType.Null)
            {
                Type = ButtonType.GearVR;
            }

			if (PlatformConfig.Instance.Platform == PlatformType.Daydream &&
				DaydreamDevice.IsDaydreamEnvironment())
			{
				Type = DeviceSubmitButton.ButtonType.Daydream;
			}

			InputManager.OnDeviceAttached += InputManager_OnDeviceAttached;
			InputManager.OnDeviceDetached += InputManager_OnDeviceDetached;
			InputManager.OnActiveDeviceChanged += InputManager_OnActiveDeviceChanged;
		}
	}
}
