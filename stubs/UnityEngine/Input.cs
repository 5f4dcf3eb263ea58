// Stand-in for the Unity engine (UnityEngine): Input, Cursor and QualitySettings. No input device is attached: nothing is pressed,
// every axis reads 0; cursor and quality settings are stored only. Keys and named buttons are the exception: tests may hold them
// down through the non-Unity hooks EngineHost.PressedKeys and EngineHost.PressedButtons (empty by default; a button is named as
// in the Input Manager, e.g. "Fire1").
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) => EngineHost.PressedKeys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => EngineHost.PressedKeys.IsDown(key);
        public static bool GetKeyUp(KeyCode key) => EngineHost.PressedKeys.IsUp(key);
        public static bool GetButton(string buttonName) => EngineHost.PressedButtons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => EngineHost.PressedButtons.IsDown(buttonName);
        public static bool GetButtonUp(string buttonName) => EngineHost.PressedButtons.IsUp(buttonName);
        public static float GetAxis(string axisName) => 0f;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>
    /// Not Unity API: the keyboard keys or named buttons held down (EngineHost.PressedKeys, EngineHost.PressedButtons). One
    /// added or removed between frames is seen from the next frame on; GetKeyDown/GetKeyUp (GetButtonDown/GetButtonUp) report
    /// it only in that frame.
    /// </summary>
    public sealed class PressedSet<T>
    {
        readonly System.Collections.Generic.Dictionary<T, int> down = new System.Collections.Generic.Dictionary<T, int>();
        readonly System.Collections.Generic.Dictionary<T, int> up = new System.Collections.Generic.Dictionary<T, int>();

        public void Add(T key) { if (!down.ContainsKey(key)) down[key] = Time.frameCount + 1; up.Remove(key); }
        public void Remove(T key) { if (down.Remove(key)) up[key] = Time.frameCount + 1; }
        public void Clear() { down.Clear(); up.Clear(); }
        public bool Contains(T key) { int f; return down.TryGetValue(key, out f) && f <= Time.frameCount; }
        internal bool IsDown(T key) { int f; return down.TryGetValue(key, out f) && f == Time.frameCount; }
        internal bool IsUp(T key) { int f; return up.TryGetValue(key, out f) && f == Time.frameCount; }
    }
}
