// The start: does the engine's part for the launcher scene (build index 0) and no more. It creates the scene's
// objects with the serialized values the scene file would give them, then runs the player loop until
// Application.Quit or the frame count given on the command line.
using System;
using System.Reflection;
using Assets.Game.Launcher;
using Assets.Game.UI.Cameras;
using Assets.Game.UI.Loadings;
using Assets.Game.Util;
using Assets.QuaneRio.Utils;
using Assets.QuaneRio.VR;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 120;
        var launcher = LoadLauncherScene(true, false, false);
        int ran = EngineHost.Run(frames);

        var scenes = new string[SceneManager.sceneCount];
        for (int i = 0; i < scenes.Length; i++)
            scenes[i] = SceneManager.GetSceneAt(i).name;
        Console.WriteLine("host: {0} frames run; devices kept: OVR {1}, OSVR {2}, Daydream {3}; loading view shown: {4}; scenes loaded: {5}",
            ran, launcher.ovr_devices.ovr_manager != null, launcher.osvr_devices.osvr_clientKit != null,
            launcher.gvr_devices.gvr_laserPointer != null, LoadingView.Instance != null && LoadingView.Instance.gameObject.activeSelf,
            string.Join(", ", scenes));
        return 0;
    }

    /// <summary>
    /// The launcher scene's objects: deserialized inactive, with the values the scene gives them, then woken together.
    /// </summary>
    public static SceneLauncher LoadLauncherScene(bool gvr_use, bool ovr_use, bool osvr_use)
    {
        var root = new GameObject("Launcher");
        root.SetActive(false);
        var launcher = root.AddComponent<SceneLauncher>();
        launcher.gvr_use = gvr_use;
        launcher.ovr_use = ovr_use;
        launcher.osvr_use = osvr_use;

        launcher.platformSelector = Child<PlatformSelector>(root, "PlatformSelector");
        SetSerialized(launcher.platformSelector, "_config", new PlatformConfig());
        launcher.virtualRealityInitializer = Child<VirtualRealityInitializer>(root, "VirtualRealityInitializer");
        SetSerialized(launcher.virtualRealityInitializer, "_config", new VirtualRealityConfig());
        launcher.loadingView = Child<LoadingView>(root, "LoadingView");
        launcher.gameCamera = Child<GameCamera>(root, "GameCamera");
        launcher.gameCamera.gameObject.AddComponent<Camera>();

        launcher.ovr_devices = new DeviceConnection_Oculus { ovr_manager = Child<OVRManager>(root, "OVRManager") };
        launcher.osvr_devices = new DeviceConnection_OSVR
        {
            osvr_displayController = Child<OSVR.Unity.DisplayController>(root, "DisplayController"),
            osvr_vrViewer = Child<OSVR.Unity.VRViewer>(root, "VRViewer"),
            osvr_clientKit = Child<OSVR.Unity.ClientKit>(root, "ClientKit"),
        };
        launcher.gvr_devices = new DeviceConnection_Daydream
        {
            gvr_laserPointer = Child<GvrLaserPointer>(root, "GvrLaserPointer"),
            gvr_audioListener = Child<GvrAudioListener>(root, "GvrAudioListener"),
            gvr_pointerPhysicsRaycaster = Child<GvrPointerPhysicsRaycaster>(root, "GvrPointerPhysicsRaycaster"),
        };

        root.SetActive(true);
        return launcher;
    }

    static T Child<T>(GameObject root, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(root.transform);
        return go.AddComponent<T>();
    }

    // A private [SerializeField] is set by the engine's scene loader; here by reflection.
    static void SetSerialized(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
