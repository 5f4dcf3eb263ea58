/*
 * Boots the game from its first scene. Awake runs Initialize, which registers every device
 * connection, cleans up unused ones, then initializes the platform selector, VR, loading view and
 * camera in that order. Start, acting only when this is the sole loaded scene, registers
 * persistent objects and starts a coroutine that waits, begins the loading view and loads
 * nextSceneName, replacing the current scenes.
 */
using System;
using System.Collections;
using Assets.QuaneRio.Utils;
using Assets.QuaneRio.VR;
using Assets.Game.UI.Cameras;
using Assets.Game.UI.Loadings;
using Assets.Game.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Launcher
{
    /// <summary>
    /// These group inspector fields by name pattern, so each device field must keep its ovr_, gvr_
    /// or osvr_ prefix to stay in its group.
    /// </summary>
    [DefineCategory("Oculus", Pattern = "^ovr_")]
    [DefineCategory("Google", Pattern = "^gvr_")]
    [DefineCategory("OSVR", Pattern = "^osvr_")]
    public class SceneLauncher : BaseBehaviour, IInitializable
    {
        /// <summary>
        /// Guards Initialize, which Awake calls and Zenject can call again through IInitializable,
        /// so the setup runs once.
        /// </summary>
        private bool initialized = false;

        public LoadingView loadingView = null;
        public PlatformSelector platformSelector = null;
        public VirtualRealityInitializer virtualRealityInitializer = null;
        public GameCamera gameCamera = null;

        [Header("OSVR")]
        public bool osvr_use = false;
        public DeviceConnection_OSVR osvr_devices = null;

        [Header("Daydream")]
        public bool gvr_use = true;
        public DeviceConnection_Daydream gvr_devices = null;

        [Header("Oculus")]
        public bool ovr_use = false;
        public DeviceConnection_Oculus ovr_devices = null;

        public float delay = 0.1f;

        [SelectScene]
        public string nextSceneName = "Shared_DontDestroy";

        private void Start()
        {
            // With more than one scene loaded, the launcher does nothing here and no scene is
            // loaded.
            if (SceneManager.sceneCount == 1)
            {
                PersistentGameObjectRegister.Instance.RegisterPersistObject(PersistentGameObjectFilterType.NoFilter);
                LoadNextScene();
            }
        }

        private void Awake()
        {
            Initialize();
        }

        public void Initialize()
        {
            if (initialized)
                return;
            initialized = true;

            DestroyUnusedDevices();

            Debug.Assert(platformSelector != null);
            platformSelector.Initialize();

            Debug.Assert(virtualRealityInitializer != null);
            virtualRealityInitializer.Initialize();

            Debug.Assert(loadingView != null);
            loadingView.Initialize();

            Debug.Assert(gameCamera != null);
            gameCamera.Initialize();
        }

        //在运行游戏的时候，销毁所有不需要的设备
        private void DestroyUnusedDevices()
        {
            // Every device gets RegisterSingleton, used or not, so each field must be assigned;
            // only afterwards are unused ones cleaned up.
            var devices = new IDeviceConnection[] {osvr_devices, gvr_devices, ovr_devices};
            foreach (var dev in devices)
            {
                dev.RegisterSingleton();
            }

            if (!ovr_use) ovr_devices.CleanUp();
            if (!osvr_use) osvr_devices.CleanUp();
            if (!gvr_use) gvr_devices.CleanUp();
        }

        [Show]
        private void LoadNextScene()
        {
            StartCoroutine(BeginLoadScene());
        }

        //加载场景
        private IEnumerator BeginLoadScene()
        {
            yield return new WaitForSeconds(delay); //wait for a moment, let the other things die out quietly

            var loading = LoadingView.Instance;
            loading.Begin(0.05f);

            // Single mode unloads all currently loaded scenes once the new one is loaded.
            var asyncload = SceneManager.LoadSceneAsync(nextSceneName, LoadSceneMode.Single);

            yield return asyncload;
        }
    }
}
