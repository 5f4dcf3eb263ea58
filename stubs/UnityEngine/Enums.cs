// Stand-in for the Unity engine (UnityEngine): small engine enums (Unity's names and values).
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        LeftBracket = 91, RightBracket = 93,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10,
        LeftShift = 304,
        Menu = 319
    }

    public enum CursorLockMode { None = 0, Locked = 1 }

    [Flags]
    public enum HideFlags
    {
        DontSave = 52
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10, French = 14, German = 15,
        Japanese = 22, Korean = 23,
        Russian = 30,
        Spanish = 34, ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public enum FontStyle { Bold = 1 }

    /// <summary>
    /// This stub declares no members, unlike Unity's TextAnchor, which names nine anchor positions
    /// from UpperLeft to LowerRight.
    /// </summary>
    public enum TextAnchor { }

    public enum HorizontalWrapMode { }

    public enum VerticalWrapMode { }

    public enum AudioCompressionFormat { Vorbis = 1 }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}
