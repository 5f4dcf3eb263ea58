using System;
using UnityEngine;
using UnityEngine.VR;
using Assets.QuaneRio.Utils;

namespace Assets.QuaneRio.UI.Devices
{
class DaydreamDevice
{
#if UNITY_ANDROID
    const int ANDROID_MIN_DAYDREAM_API = 24;
    const string FIELD_SDK_INT = "SDK_INT";
    const string PACKAGE_BUILD_VERSION = "android.os.Build$VERSION";
    const string PACKAGE_DAYDREAM_API_CLASS = "com.google.vr.ndk.base.DaydreamApi";
    const string PACKAGE_UNITY_PLAYER = "com.unity3d.player.UnityPlayer";
    const string METHOD_CURRENT_ACTIVITY = "currentActivity";
    const string METHOD_IS_DAYDREAM_READY = "isDaydreamReadyPlatform";
#endif

    public static string CARDBOARD_DEVICE_NAME = "cardboard";
    public static string DAYDREAM_DEVICE_NAME = "daydream";

    public static bool IsDeviceDaydreamReady()
    {
#if UNITY_ANDROID
        using (AndroidJavaClass build = new AndroidJavaClass(PACKAGE_BUILD_VERSION))
        {
            if (build.GetStatic<int>(FIELD_SDK_INT) < ANDROID_MIN_DAYDREAM_API)
            {
                return false;
            }
        }

        AndroidJavaObject activity = null;

        try
        {
            using (var unityPlayer = new AndroidJavaClass(PACKAGE_UNITY_PLAYER))
            {
                activity = unityPlayer.GetStatic<AndroidJavaObject>(METHOD_CURRENT_ACTIVITY);
            }
        }
        catch (AndroidJavaException e)
        {
            Debug.LogError("Exception while connecting to the Activity: " + e);
            return false;
        }

        var daydreamApiClass = new AndroidJavaClass(PACKAGE_DAYDREAM_API_CLASS);
        if (daydreamApiClass == null || activity == null)
        {
            return false;
        }

        return daydreamApiClass.CallStatic<bool>(METHOD_IS_DAYDREAM_READY, activity);
#else
        return false;
#endif // #if UNITY_ANDROID
    }

    public enum EmulatedPlatformType
    {
        Daydream,
        Cardboard,
    };

    // This should reflect the setting for this project to select VR type
    public static bool playerSettingsHasDaydream()
    {
        string[] supportedVRDevices = VRSettings.supportedDevices;
        return Array.Exists(supportedVRDevices,
            delegate (string element) { return element.Equals(DAYDREAM_DEVICE_NAME); });
    }

    public static bool playerSettingsHasCardboard()
    {
        string[] supportedVRDevices = VRSettings.supportedDevices;
        return Array.Exists(supportedVRDevices,
            delegate (string element) { return element.Equals(CARDBOARD_DEVICE_NAME); });
    }

    public static bool IsDaydreamEnvironment()
    {
        if (Application.isEditor)
        {
            return IsDaydreamEnvironment_Editor();
        }
        else
        {
            return IsDaydreamEnvironment_Android();
        }
    }

    private static bool IsDaydreamEnvironment_Editor()
    {
        //You can also do a runtime check to change camera setup here - e.g supportedDevices[0] will be the current active device in the editor
        var emulatedPlatformType = EmulatedPlatformType.Daydream;
        if (playerSettingsHasDaydream() || playerSettingsHasCardboard())
        {
            emulatedPlatformType = (VRSettings.supportedDevices[0] == DAYDREAM_DEVICE_NAME) ? EmulatedPlatformType.Daydream : EmulatedPlatformType.Cardboard;
        }
        var isDaydreamEnvironment = (emulatedPlatformType == EmulatedPlatformType.Daydream);
        return isDaydreamEnvironment;
    }

    private static bool IsDaydreamEnvironment_Android()
    {
        string deviceName = VRSettings.loadedDeviceName;
        if (deviceName != CARDBOARD_DEVICE_NAME && deviceName != DAYDREAM_DEVICE_NAME)
        {
            Debug.Log(string.Format("Loaded device was {0} must be one of {1} or {2}",
                        deviceName, DAYDREAM_DEVICE_NAME, CARDBOARD_DEVICE_NAME));
            return false;
        }

        // no-cardboard setting
        if (!IsDeviceDaydreamReady() && playerSettingsHasCardboard())
        {
            deviceName = CARDBOARD_DEVICE_NAME;
        }

        var isDaydreamEnvironment = (deviceName == DAYDREAM_DEVICE_NAME);
        return isDaydreamEnvironment;
    }
}
}
