/*
 * Holds the single IDeviceButtonService that device-button code consults, plus three policies that
 * can be plugged in. The static constructor installs NullService before any use, and Provide turns
 * null into NullService, so GetService never returns null and callers invoke it without a check.
 * The null policy only logs. The GearVR policy opens the global menu or the quit confirmation
 * through OVRManager. The Daydream policy does nothing.
 */
using UnityEngine;

namespace Assets.QuaneRio.UI.Devices
{
public class DeviceButtonServiceLocator
{
    private static IDeviceButtonService service;

    public static IDeviceButtonService GetService()
    {
        return service;
    }

    public static void Provide(IDeviceButtonService s)
    {
        if (s == null)
            service = NullService;
        else
            service = s;
    }

    public static readonly IDeviceButtonService NullService;

    static DeviceButtonServiceLocator()
    {
        NullService = new NullDeviceButtonPolicy();
        Provide(NullService);
    }
}

public class NullDeviceButtonPolicy : IDeviceButtonService
{
    public DeviceButtonPolicyType PolicyType
    {
        get { return DeviceButtonPolicyType.Null; }
    }

    public void OnBackLongPress()
    {
        Debug.Log("On Back Long Press");
    }

    public void OnMenu()
    {
        Debug.Log("On Menu");
    }

    public void OnNoMoreHistoryLeft()
    {
        Debug.Log("On No More History Left");
    }
}

public class DeviceButtonPolicyForGearVR : IDeviceButtonService
{
    public DeviceButtonPolicyType PolicyType
    {
        get { return DeviceButtonPolicyType.GearVR; }
    }

    /// <summary>
    /// A long back press is handled like the menu key, so both open the global menu.
    /// </summary>
    public void OnBackLongPress()
    {
        // Show Device Menu
        OnMenu();
    }

    public void OnMenu()
    {
        Debug.Log("GearVR - On Menu");
        OVRManager.PlatformUIGlobalMenu();
    }

    public void OnNoMoreHistoryLeft()
    {
        Debug.Log("GearVR - On No More History Left");
        OVRManager.PlatformUIConfirmQuit();
    }
}

public class DeviceButtonPolicyForDaydream : IDeviceButtonService
{
    public DeviceButtonPolicyType PolicyType
    {
        get { return DeviceButtonPolicyType.Daydream; }
    }

    public void OnBackLongPress()
    {
    }

    public void OnMenu()
    {
    }

    public void OnNoMoreHistoryLeft()
    {
    }
}
}
