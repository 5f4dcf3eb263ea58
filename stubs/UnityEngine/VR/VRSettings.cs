// Stand-in for the Unity engine (UnityEngine.VR, Unity 5.x names): no VR device is loaded. The setters of loadedDeviceName,
// supportedDevices and isPresent are not Unity's; they let a test or host pretend a device is present.
namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static bool enabled { get; set; }
        public static string loadedDeviceName { get; set; } = "";
        public static string[] supportedDevices { get; set; } = new string[0];
        public static float renderScale { get; set; } = 1f;
    }

    public static class VRDevice
    {
        public static bool isPresent { get; set; }
    }
}
