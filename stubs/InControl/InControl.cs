// Stand-in for the InControl input library (InControl): no controller is ever attached, so the active
// device is InputDevice.Null, every control reads as not pressed, and the device events never fire.
using System;

namespace InControl
{
    public enum InputControlType
    {
        None,
        Action1,
        Action2,
        RightTrigger,
        Start,
    }

    public class OneAxisInputControl
    {
        public bool IsPressed { get { return false; } }
        public bool WasPressed { get { return false; } }
        public bool WasReleased { get { return false; } }
    }

    public class InputControl : OneAxisInputControl
    {
        public static readonly InputControl Null = new InputControl();
    }

    public class InputDevice
    {
        /// <summary>The device that stands for "no device".</summary>
        public static readonly InputDevice Null = new InputDevice();

        public InputControl GetControl(InputControlType controlType)
        {
            return InputControl.Null;
        }
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get { return InputDevice.Null; } }

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;
        public static event Action<InputDevice> OnActiveDeviceChanged;
    }
}
