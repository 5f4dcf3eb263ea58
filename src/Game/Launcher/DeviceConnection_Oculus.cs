/*
 * Wraps the scene's OVRManager behind IDeviceConnection; RegisterSingleton sets the static
 * Instance, and CleanUp disables the manager and destroys the component at once with
 * DestroyImmediate, leaving its GameObject in place.
 */
using System;
using Assets.QuaneRio;
using Assets.QuaneRio.Utils;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Launcher
{
    [Serializable]
    public class DeviceConnection_Oculus : IDeviceConnection
    {
        public static DeviceConnection_Oculus Instance { get; internal set; }

        public OVRManager ovr_manager;

        public void CleanUp()
        {
            Debug.Assert(ovr_manager != null);
            ovr_manager.enabled = false;
            UnityEngine.Object.DestroyImmediate(ovr_manager);
        }

        public void RegisterSingleton()
        {
            Instance = this;
        }
    }
}
