/*
 * Keeps the Daydream pointer, audio listener and raycaster references behind IDeviceConnection;
 * RegisterSingleton publishes this object as Instance, and CleanUp is empty, so these components
 * remain even when unused.
 */
using System;
using Assets.QuaneRio;
using Assets.QuaneRio.Utils;
using Vexe.Runtime.Types;

namespace Assets.Game.Launcher
{
    [Serializable]
    public class DeviceConnection_Daydream : IDeviceConnection
    {
        public static DeviceConnection_Daydream Instance { get; internal set; }

        public GvrLaserPointer gvr_laserPointer;
        public GvrAudioListener gvr_audioListener;
        public GvrPointerPhysicsRaycaster gvr_pointerPhysicsRaycaster;

        public void CleanUp()
        {
        }

        public void RegisterSingleton()
        {
            Instance = this;
        }
    }
}
