/*
 * Serializable config that picks the VR platform and installs the matching device-button service.
 * Apply can predict the platform from the loaded VR device name in player builds. It then chooses
 * the GearVR or Daydream policy, or the null service, and registers it with
 * DeviceButtonServiceLocator. It records the policy name for display and hides the cursor outside
 * the editor. Overwrite copies the prediction flag and platform from another config;
 * PlatformSelector uses it to update the shared Instance in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VR;

namespace Assets.QuaneRio.Utils
{
    using Vexe.Runtime.Types;
    using DeviceService = Assets.QuaneRio.UI.Devices.DeviceButtonServiceLocator;

    [System.Serializable]
    public class PlatformConfig : IConfig
    {
        /// <summary>
        /// Shared instance. PlatformSelector.ApplyConfig assigns it on the first apply and
        /// overwrites it in place after that.
        /// </summary>
        [HideInInspector]
        public static PlatformConfig Instance;

        public PlatformType _platform;
        [SerializeField]
        public bool usePredictInRuntime = true;

        /// <summary>
        /// Display only; Apply sets it to the selected service's PolicyType name.
        /// </summary>
        [ShowOnlyAttribute]
        public string deviceButtonServiceName = "[BLANK]";

        static PlatformConfig()
        {
            Debug.Assert(Instance == null);
        }

        public PlatformConfig()
        {
        }

        public PlatformType Platform { get { return _platform; } 
            set
            {
                _platform = value;
            }
        }

        public void SwitchEditorScenes(GameObject obj, PlatformType type)
        {
        }

        /// <summary>
        /// Maps the loaded VR device name to a platform. The empty key is the fallback for names
        /// not listed. The same name can map differently per table: "Oculus" gives GearVR here but
        /// OculusRift on desktop.
        /// </summary>
        private static readonly Dictionary<string, PlatformType> mobilePlatformTable = new Dictionary<string, PlatformType>()
        {
            { "Oculus", PlatformType.GearVR},
            { "daydream", PlatformType.Daydream},
            { string.Empty, PlatformType.UnknownMobile },
        };

        private static readonly Dictionary<string, PlatformType> desktopPlatformTable = new Dictionary<string, PlatformType>()
        {
            { "Oculus", PlatformType.OculusRift},
            {"OpenVR", PlatformType.HtcVive},
            { string.Empty, PlatformType.UnknownPC },
        };

        private static Dictionary<string, PlatformType> GetPlatformTable(bool isMobile)
        {
            if(isMobile)
            {
                return mobilePlatformTable;
            }
            else
            {
                return desktopPlatformTable;
            }
        }

        public PlatformType PredictPlatform()
        {
            var map = GetPlatformTable(Application.isMobilePlatform);

            string gpuname = VRSettings.loadedDeviceName;

            // An unlisted name falls back. For example, "OpenVR" on a mobile device has no entry
            // in the mobile table and yields UnknownMobile.
            if (map.ContainsKey(gpuname))
            {
                return map[gpuname];
            }
            else
            {
                Debug.LogFormat("Unknown VR device name : {0}", gpuname);
                return map[string.Empty];
            }
        }

        public void Apply()
        {
            // Prediction runs only in player builds with the flag on; in the editor the Platform
            // chosen in the inspector is kept.
            if(usePredictInRuntime == true && Application.isEditor == false)
            {
                Platform = PredictPlatform();
            }

            UI.Devices.IDeviceButtonService service = null;

            // Only GearVR and Daydream get a button policy; desktop and unknown platforms get
            // NullService.
            switch (Platform)
            {
            case PlatformType.GearVR:
                service = new UI.Devices.DeviceButtonPolicyForGearVR();
                break;
            case PlatformType.Daydream:
                service = new UI.Devices.DeviceButtonPolicyForDaydream();
                break;
            default:
                service = DeviceService.NullService;
                break;
            }

            DeviceService.Provide(service);
            deviceButtonServiceName = service.PolicyType.ToString();

            if (Application.isEditor == false)
            {
                Cursor.visible = false;
            }

            Debug.LogFormat("Selected platform = {0}", Platform);
        }

        /// <summary>
        /// Expects another PlatformConfig. Any other IConfig fails the assert, and then
        /// c.usePredictInRuntime throws NullReferenceException. deviceButtonServiceName is not
        /// copied because Apply recomputes it.
        /// </summary>
        public void Overwrite(IConfig config)
        {
            PlatformConfig c = config as PlatformConfig;
            Debug.Assert(c != null);

            usePredictInRuntime = c.usePredictInRuntime;
            Platform = c.Platform;
        }
    }
}
