// Stand-in for the Unity engine (UnityEngine): Input, Cursor and QualitySettings. No input device is attached: nothing is pressed,
// every axis reads 0; cursor and quality settings are stored only. Keys are the exception: tests may hold keys down through the
// non-Unity hook EngineHost.PressedKeys (empty by default).
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) => EngineHost.PressedKeys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => EngineHost.PressedKeys.IsDown(key);
        public static bool GetKeyUp(KeyCode key) => EngineHost.PressedKeys.IsUp(key);
        public static bool GetButton(string buttonName) => false;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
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
    /// Not Unity API: the keyboard keys held down (EngineHost.PressedKeys). A key added or removed between frames is seen from
    /// the next frame on; GetKeyDown/GetKeyUp report it only in that frame.
    /// </summary>
    public sealed class PressedKeySet
    {
        readonly System.Collections.Generic.Dictionary<KeyCode, int> down = new System.Collections.Generic.Dictionary<KeyCode, int>();
        readonly System.Collections.Generic.Dictionary<KeyCode, int> up = new System.Collections.Generic.Dictionary<KeyCode, int>();

        public void Add(KeyCode key) { if (!down.ContainsKey(key)) down[key] = Time.frameCount + 1; up.Remove(key); }
        public void Remove(KeyCode key) { if (down.Remove(key)) up[key] = Time.frameCount + 1; }
        public void Clear() { down.Clear(); up.Clear(); }
        public bool Contains(KeyCode key) { int f; return down.TryGetValue(key, out f) && f <= Time.frameCount; }
        internal bool IsDown(KeyCode key) { int f; return down.TryGetValue(key, out f) && f == Time.frameCount; }
        internal bool IsUp(KeyCode key) { int f; return up.TryGetValue(key, out f) && f == Time.frameCount; }
    }
}
