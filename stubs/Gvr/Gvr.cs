// Stand-in for the Google VR SDK for Unity (Gvr* in the global namespace, Gvr.Internal): no Daydream
// controller or viewer is present, so the controller reads as disconnected with nothing pressed, and
// GvrViewer.Instance is null unless a GvrViewer component exists. GvrViewer.BackButtonHeld (not Gvr API) is the hook
// by which a run holds the viewer's back button down: it counts from the next frame, and UpdateState reports
// BackButtonPressed in the frame it goes down.
using UnityEngine;

public enum GvrConnectionState
{
    Error = -1,
    Disconnected = 0,
    Scanning = 1,
    Connecting = 2,
    Connected = 3,
}

public class GvrController : MonoBehaviour
{
    public static GvrConnectionState State { get { return GvrConnectionState.Disconnected; } }
    public static bool ClickButton { get { return false; } }
    public static bool ClickButtonDown { get { return false; } }
    public static bool ClickButtonUp { get { return false; } }
    public static bool AppButton { get { return false; } }
    public static bool AppButtonDown { get { return false; } }
    public static bool AppButtonUp { get { return false; } }
    public static bool IsTouching { get { return false; } }
    public static bool TouchDown { get { return false; } }
    public static bool TouchUp { get { return false; } }
}

public class GvrViewer : MonoBehaviour
{
    public static GvrViewer Instance { get; private set; }

    static int backButtonDownFrame = -1;

    /// <summary>Not Gvr API: the viewer's back button held down (true) or let go (false), from the next frame.</summary>
    public static bool BackButtonHeld
    {
        get { return backButtonDownFrame >= 0; }
        set { if (value != BackButtonHeld) backButtonDownFrame = value ? Time.frameCount + 1 : -1; }
    }

    /// <summary>True, after UpdateState, in the frame the viewer's back button went down.</summary>
    public bool BackButtonPressed { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    public void UpdateState()
    {
        BackButtonPressed = backButtonDownFrame == Time.frameCount;
    }
}

public class GvrLaserPointer : MonoBehaviour
{
}

public class GvrAudioListener : MonoBehaviour
{
}

public class GvrPointerPhysicsRaycaster : MonoBehaviour
{
}

namespace Gvr.Internal
{
    /// <summary>The controller state a controller provider fills in.</summary>
    public class ControllerState
    {
    }
}
