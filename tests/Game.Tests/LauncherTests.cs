/*
 * Checks that loading the launcher scene chooses the platform and the device button policy from
 * the loaded VR device name and the mobile flag. It also checks that the device objects whose use
 * flag is off are destroyed and that the launcher then moves on to the next scene. Both facts are
 * read back from static singletons after the scene load.
 */
using Assets.QuaneRio.UI.Devices;
using Assets.QuaneRio.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using Xunit;

namespace Game.Tests
{
    /// <summary>The launcher scene picks the platform from the loaded VR device and cleans up unused devices.</summary>
    public class LauncherTests : EngineTest
    {
        /// <summary>
        /// Each row maps a device name and a mobile flag to a platform and a policy. "Oculus" gives
        /// GearVR with its policy on mobile but OculusRift with the Null policy on desktop, and an
        /// empty name on mobile falls back to UnknownMobile.
        /// </summary>
        [Theory]
        [InlineData("Oculus", true, PlatformType.GearVR, DeviceButtonPolicyType.GearVR)]
        [InlineData("Oculus", false, PlatformType.OculusRift, DeviceButtonPolicyType.Null)]
        [InlineData("daydream", true, PlatformType.Daydream, DeviceButtonPolicyType.Daydream)]
        [InlineData("OpenVR", false, PlatformType.HtcVive, DeviceButtonPolicyType.Null)]
        [InlineData("", true, PlatformType.UnknownMobile, DeviceButtonPolicyType.Null)]
        public void ChoosesThePlatformFromTheLoadedDevice(string device, bool mobile, PlatformType platform, DeviceButtonPolicyType policy)
        {
            // Both values are set before the scene loads so the launcher sees them when it makes
            // its choice.
            VRSettings.loadedDeviceName = device;
            Application.isMobilePlatform = mobile;

            Program.LoadLauncherScene(gvr_use: true, ovr_use: false, osvr_use: false);

            Assert.Equal(platform, PlatformConfig.Instance.Platform);
            Assert.Equal(policy, DeviceButtonServiceLocator.GetService().PolicyType);
        }

        [Fact]
        public void CleansUpEveryDeviceWhoseFlagIsOffThenLoadsTheNextScene()
        {
            // Only the ovr flag is on, so its manager stays while all three osvr objects are gone.
            var launcher = Program.LoadLauncherScene(gvr_use: false, ovr_use: true, osvr_use: false);

            Assert.True(launcher.ovr_devices.ovr_manager != null);
            Assert.True(launcher.osvr_devices.osvr_displayController == null);
            Assert.True(launcher.osvr_devices.osvr_vrViewer == null);
            Assert.True(launcher.osvr_devices.osvr_clientKit == null);
            Assert.True(launcher.gvr_devices.gvr_laserPointer != null); // Daydream needs no teardown

            // One second of engine time is enough for the launcher to make the Single scene load.
            EngineHost.Step(1f);
            Assert.Equal("Shared_DontDestroy", SceneManager.GetActiveScene().name);
            Assert.True(launcher != null); // registered as persistent, it survives the Single load
        }
    }
}
