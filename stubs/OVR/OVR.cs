// Stand-in for the Oculus Utilities for Unity (OVR* in the global namespace): no Oculus headset is
// present; the platform-UI calls do nothing and the touchpad raises no events.
using System;
using UnityEngine;

public class OVRManager : MonoBehaviour
{
    public static void PlatformUIGlobalMenu()
    {
    }

    public static void PlatformUIConfirmQuit()
    {
    }
}

public static class OVRTouchpad
{
    public enum TouchEvent
    {
        SingleTap,
        Left,
        Right,
        Up,
        Down,
    }

    public class TouchArgs : EventArgs
    {
        public TouchEvent TouchType;
    }

    /// <summary>Raised with TouchArgs on a touchpad gesture (never: no headset).</summary>
    public static event EventHandler TouchHandler;

    public static void Create()
    {
    }
}
