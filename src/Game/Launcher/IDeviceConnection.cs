/*
 * Declares what a device connection must support: cleanup and registering itself as a singleton.
 */
using UnityEngine;

namespace Assets.Game.Launcher
{
    public interface IDeviceConnection
    {
        void CleanUp();
        void RegisterSingleton();

    }
}
