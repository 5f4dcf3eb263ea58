/*
 * Scene-wide back button that merges a gamepad key, a named Unity input button and the Daydream
 * app button. Awake runs Initialize, which registers the single Instance and rebuilds the three
 * ActivatableDeviceButton wrappers from gamepad_key and gearvr_buttonName. The static Gamepad,
 * GearVR and Daydream accessors therefore work only after that and before OnDestroy clears
 * Instance. Callers poll IsFired each frame.
 */
using UnityEngine;
using InControl;
using Zenject;
using Vexe.Runtime.Types;
using Assets.QuaneRio.Utils;

namespace Assets.QuaneRio.UI.Devices
{
	public class DeviceBackButton : BaseBehaviour, IInitializable
	{
        public static DeviceBackButton Instance { get; private set; }
        public static ActivatableDeviceButton Gamepad   { get { return Instance.button_gamepad;}}
        public static ActivatableDeviceButton GearVR    { get { return Instance.button_gearvr;}}
        public static ActivatableDeviceButton Daydream  { get { return Instance.button_daydream;}}

        void Awake()
        {
            Initialize();
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }

        [SerializeField]
        protected ActivatableDeviceButton button_gearvr;

        [SerializeField]
        protected ActivatableDeviceButton button_gamepad;

        [SerializeField]
        protected ActivatableDeviceButton button_daydream;


        /// <summary>
        /// Read only inside Initialize, so changing it later does not rebind the gamepad wrapper.
        /// </summary>
        public InputControlType gamepad_key = InputControlType.Action2;

        public string gearvr_buttonName = "Cancel";

        IDeviceButton[] buttons;

        [SerializeField] bool _clickEnabled = true;
        public   bool ClickEnabled
        {
            get { return _clickEnabled;}
            set { _clickEnabled = value;}
        }
        /// <summary>
        /// Fires on release, not press: it returns true when any of the three reports IsUp this
        /// frame. The class-wide flag short-circuits to false first. Each wrapper's own
        /// ClickEnabled mutes just that device, so GearVR.ClickEnabled = false leaves the gamepad
        /// and Daydream buttons active.
        /// </summary>
        public bool IsFired()
        {
            if (!_clickEnabled)
            {
                return _clickEnabled;
            }

            foreach (var btn in buttons)
            {
                if (btn.IsUp())
                {
                    return true;
                }
            }
            return false;
        }

        public void Initialize()
        {
            Debug.Assert(Instance == null);
            Instance = this;

            button_gamepad = new ActivatableDeviceButton
                (new InControlButton(gamepad_key));
            button_gearvr = new ActivatableDeviceButton
                (new GenericButton(gearvr_buttonName));
            button_daydream = new ActivatableDeviceButton
                (new DaydreamAppButton());

            buttons = new IDeviceButton[] {button_gamepad, button_gearvr, button_daydream};
        }
	}
}
