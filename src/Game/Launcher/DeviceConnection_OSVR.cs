/*
 * Holds the OSVR display controller, viewer and client kit, and can publish itself as the static
 * Instance or tear those components down through CleanUp.
 */
using System;
using Assets.QuaneRio;
using Assets.QuaneRio.Utils;
using UnityEngine;
using OSVR.Unity;
using Vexe.Runtime.Types;

namespace Assets.Game.Launcher
{
    [Serializable]
    public class DeviceConnection_OSVR : IDeviceConnection
    {
        public static DeviceConnection_OSVR Instance { get; internal set; }

        public DisplayController osvr_displayController;
        public VRViewer osvr_vrViewer;
        public ClientKit osvr_clientKit;

        public void CleanUp()
        {
            // Debug.Assert only logs on failure, so a null field would still throw at the line
            // that uses it.
            Debug.Assert(osvr_displayController != null);
            Debug.Assert(osvr_vrViewer != null);
            Debug.Assert(osvr_clientKit != null);

            osvr_displayController.enabled = false;
            UnityEngine.Object.DestroyImmediate(osvr_displayController);

            osvr_vrViewer.enabled = false;
            UnityEngine.Object.DestroyImmediate(osvr_vrViewer);

            // The client kit's whole GameObject is deactivated and destroyed, not just the
            // component, so anything else on it is removed too.
            osvr_clientKit.enabled = false;
            osvr_clientKit.gameObject.SetActive(false);
            UnityEngine.Object.DestroyImmediate(osvr_clientKit.gameObject);
        }

        public void RegisterSingleton()
        {
            Instance = this;
        }
    }
}
