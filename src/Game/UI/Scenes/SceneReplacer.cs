/*
 * Runs scene replacements as one coroutine behind a camera fade and a loading view. Awake
 * registers the static Instance and copies the platform's scene-name group. Start either begins
 * the first transition, when only one scene is open, or just activates scene 0. TransitScene fades
 * the music, disables input and starts the load. The load fades to alpha_doing, calls the
 * handler's OnFadeOut and lets the handler replace the scene list. It then loads scene 0 in Single
 * mode and the rest additively, activates them in order, re-enables device input and fades to
 * alpha_after. WaitForSceneReplace polls IsCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Devices;
using Assets.QuaneRio.Utils;
using Assets.Game.Sounds;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Loadings;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;

namespace Assets.Game.UI.Scenes
{
    public class SceneReplacer : MonoBehaviour
    {
        public static SceneReplacer Instance { get; private set; }
        public InitialSceneType initialScene;

        [SerializeField]
        private SceneReplaceSettings settings;

        [Header("Auto-connected Scene names")]
        [SerializeField]
        private SceneNameGroup group;

        /// <summary>
        /// Unity serialization may replace this initializer's value with inspector data, and Awake
        /// copies it into group through UpdateConnectSceneNames.
        /// </summary>
        public SceneNameGroup scenesForGearVR = SceneNameGroupFactory.ForGearVR();

        [Header("Debug")]
        private float debug_waitingDelay = 0f;

        [SerializeField]
        private float delay_startup = 0.3f;

        [ShowOnly]
        private bool _isCompleted = true;

        /// <summary>
        /// Guards against overlapping loads: set false when a load starts and true only after its
        /// exit fade ends.
        /// </summary>
        private bool loadSceneAvailable = true;

        public SceneReplaceFacade CreateFacade()
        {
            return new SceneReplaceFacade(this, settings);
        }

        public SceneNameGroup GetDeviceScenes(PlatformType platform)
        {
            return scenesForGearVR;
        }

        public SceneNameGroup Group
        {
            get
            {
                return group;
            }
        }
        

        private PointingDevice Pointing { get { return PointingDevice.Instance; } }
        private CraneDevice Crane { get { return CraneDevice.Instance; } }

        
        public bool IsCompleted
        {
            get { return _isCompleted; }
            private set { _isCompleted = value; }
        }

        public void UpdateConnectSceneNames(PlatformType platform)
        {
            SceneNameGroup devGroup = GetDeviceScenes(platform);
            // Clone gives group its own struct copy, so later changes to scenesForGearVR's string
            // fields do not reach it.
            group = devGroup.Clone();
        }

        void Awake()
        {
            // Asserts that only one SceneReplacer exists; OnDestroy clears Instance again.
            Debug.Assert(Instance == null);
            Instance = this;
            PlatformType platform = PlatformConfig.Instance.Platform;
            UpdateConnectSceneNames(platform);
        }

        void Start()
        {
            IsCompleted = true;
            LoadInitialScene();
        }

        private void LoadInitialScene()
        {
            // A scene count of 1 means only the startup scene is open, so the first transition
            // starts from here. With more scenes open, the scene at index 0 is just made active.
            if(SceneManager.sceneCount == 1)
            {
                IsCompleted = false;
                Crane.SetVisible(false);
                Pointing.Renderer.SetVisible(false);
                var fade = VRCameraFade.Instance;
                // Sets the fade fully opaque before the first transition, matching the default
                // alphaHidden.
                fade.SetAlphaImmediate(1f);
            
                PersistentGameObjectRegister.Instance.RegisterPersistObject(PersistentGameObjectFilterType.NoFilter);
            
                var facade = new SceneReplaceFacade(this, settings);
                // Passing true means TransitFirstScene skips loading the player, history and
                // tutorial databases.
                facade.TransitFirstScene(initialScene, true);
            }
            else
            {
                IsCompleted = true;
                //for editor or bootstrap
                SceneManager.SetActiveScene (SceneManager.GetSceneAt(0));
            }
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public static void DisableDeviceInput()
        {
            Debug.Assert(DeviceBackButton.Instance != null);
            DeviceBackButton.Instance.ClickEnabled = false;
            DevicePauseButton.Instance.ClickEnabled = false;
        }

        void EnableDeviceInput()
        {
            DeviceBackButton.Instance.ClickEnabled = true;
            DevicePauseButton.Instance.ClickEnabled = true;
        }

        public static void DisableUIInput()
        {
            if (UIManager.Instance != null) {
                UIManager.Instance.SetEnableInput(false);
            }
        }


        IEnumerator StartLoadingSceneWithCheck (ReplaceCommand cmd, ISceneReplaceHandler handler)
        {
            // A request arriving while another load runs is dropped, not queued; TransitScene has
            // already disabled input by then.
            if (!loadSceneAvailable) yield break;

            loadSceneAvailable = false;

            var startTime = Time.unscaledTime;

            // Yielding the nested IEnumerator makes Unity run the whole load before the lines
            // below.
            yield return StartLoadingScene (cmd, handler);

            var endTime = Time.unscaledTime;
            var duration = endTime - startTime;

            Debug.LogFormat ("Loading Duration : {0}", endTime - startTime);

            loadSceneAvailable = true;
        }

        IEnumerator StartLoadingScene(ReplaceCommand cmd, ISceneReplaceHandler handler)
        {
            IsCompleted = false;
            var loadingView = LoadingView.Instance;
            var fade = VRCameraFade.Instance;

            DisableDeviceInput();
            DisableUIInput();
            Pointing.Renderer.SetVisible(false);
            Crane.SetVisible(false);
            
            // Input is turned off and the pointer and crane hidden before the screen fades to
            // alpha_doing, so nothing can be pressed during loading.
            yield return BeginFade_EnterTransition(cmd, fade);
            loadingView.Begin (0.1f);

            yield return null; // wait for one frame for showing Loading view
            //for updating progressbar
            handler.OnFadeOut();

            // The handler's scenes replace the command's only after OnFadeOut, because the combat
            // handler picks its background from the stage registered there.
            if (handler.NextScenesDefined)
            {
                cmd.scenes = handler.GetNextScenes();
            }

            // Built from the final scene count, so it has to come after the scene list is
            // replaced.
            var progressCalculator = new ProgressCalculator(cmd.SceneCount, 2, 0.1f, 0.9f );

            // A timeScale of 0 left over from a paused game would otherwise keep the scaled
            // WaitForSeconds below from ever ending.
            Time.timeScale = 1f;

            List<AsyncOperation> asyncloads = new List<AsyncOperation>();

            // Loads run in two phases: all scenes are loaded first, with the additive ones held
            // before activation, then each is released in list order. The ProgressCalculator phase
            // index is 0 for loading and 1 for activation.
            yield return BeginAsyncSceneLoad(asyncloads, cmd, progressCalculator);
            yield return BeginAllowSceneActivation (asyncloads, cmd, progressCalculator);

            loadingView.Progress = 1f;
            
            EnableDeviceInput();
            
            yield return new WaitForSeconds (delay_startup);
            loadingView.Finish(true);

            // IsCompleted turns true before the exit fade, so WaitForSceneReplace releases waiters
            // while the screen is still fading.
            IsCompleted = true;
            
            yield return BeginFade_ExitTransition(cmd, fade);
        }

        IEnumerator BeginFade_EnterTransition(ReplaceCommand cmd, VRCameraFade fade)
        {
            // A zero or negative duration sets the target alpha at once instead of fading.
            if (cmd.beforeTransit_duration > 0f) {
                yield return StartCoroutine (
                    fade.BeginFade (cmd.alpha_before, cmd.alpha_doing, cmd.beforeTransit_duration)
                );
            }
            else {
                fade.SetAlphaImmediate (cmd.alpha_doing);
            }
        }

        IEnumerator BeginFade_ExitTransition(ReplaceCommand cmd, VRCameraFade fade)
        {
            if (cmd.afterTransit_duration > 0f)
                yield return StartCoroutine (
                    fade.BeginFade(cmd.alpha_doing, cmd.alpha_after, cmd.afterTransit_duration)
                );
            else 
                fade.SetAlphaImmediate (cmd.alpha_after);
        }


        IEnumerator BeginAllowSceneActivation(List<AsyncOperation> asyncloads, ReplaceCommand cmd, ProgressCalculator progressCalculator)
        {
            var loadingView = LoadingView.Instance;

            for(int i = 0; i < asyncloads.Count; i++)
            {
                loadingView.Progress = progressCalculator.Calc(i, 1, 0);
                
                asyncloads[i].allowSceneActivation = true;
                
                int framecount = 0; // need for progress bar refresh
                // Unity reports progress 1 once the scene is activated. Each frame until then
                // refreshes the loading bar with a growing frame count.
                while (asyncloads[i].progress < 1f)
                {
                    // need for LoadingVideo rendering refresh
                    yield return null;

                    float progress = progressCalculator.Calc(i, 1, framecount);
                    loadingView.Progress = progress;

                    // Editor-only debug delay, in real time so it is unaffected by timeScale.
                    if (Application.isEditor && debug_waitingDelay > 0f)
                    {
                        yield return new WaitForSecondsRealtime(debug_waitingDelay);
                    }
                    
                    framecount++;
                }
            }
        }

        IEnumerator BeginSceneLoad_Additive(List<AsyncOperation> asyncloads, string sceneName, int sceneIdx,  ProgressCalculator progressCalculator)
        {
            AsyncOperation asyncload = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            asyncloads.Add(asyncload);
            
            // Holding activation keeps additive scenes inactive until BeginAllowSceneActivation
            // releases them in order.
            asyncload.allowSceneActivation = false;
            
            yield return BeginWaitUntilDone(asyncload, sceneIdx, progressCalculator);
        }

        IEnumerator BeginSceneLoad_Single(List<AsyncOperation> asyncloads, string sceneName, int sceneIdx, ProgressCalculator progressCalculator)
        {
            // Single mode unloads the currently open scenes, and activation is not held for this
            // first scene.
            var asyncload = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
            asyncloads.Add(asyncload);

            //비동기로 로딩되었을 때, judge2 스테이지는 에셋번들에서 로드하는 텍스쳐 때문에 context가 멈추는 현상이 있다. 쉐이더 변경해도 마찬가지
            yield return BeginWaitUntilDone(asyncload, sceneIdx, progressCalculator);
        }

        IEnumerator BeginWaitUntilDone(AsyncOperation asyncload, int sceneIdx,  ProgressCalculator progressCalculator)
        {
            var loadingView = LoadingView.Instance;
            int framecount = 0;
            // 1f로 하면 무한정 늘어진다. 뭔가 잘못됨.. Surface Unity 5.3bug(서페이스 갈아엎어야)
            while (!asyncload.isDone)
            {
                // While activation is held, Unity stops progress at 0.9 and isDone stays false, so
                // this break is what ends the wait.
                if (asyncload.progress >= 0.9f) break;

                float progress = progressCalculator.Calc(sceneIdx, 0, framecount);
                loadingView.Progress = progress;
                
                yield return null;
                
                framecount++;
            }
        }

        IEnumerator BeginAsyncSceneLoad(List<AsyncOperation> asyncloads, ReplaceCommand cmd,  ProgressCalculator progressCalculator)
        {
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
            var loadingView = LoadingView.Instance;
            
            for(int sceneIdx = 0; sceneIdx < cmd.scenes.Length; sceneIdx++)
            {
                var sceneName = cmd.scenes[sceneIdx].sceneName;
                
                // Only index 0 is loaded in Single mode; an empty scene list loads nothing.
                if (sceneIdx == 0)
                {
                    yield return BeginSceneLoad_Single(asyncloads, sceneName, sceneIdx, progressCalculator);
                }
                else
                {
                    yield return BeginSceneLoad_Additive(asyncloads, sceneName, sceneIdx, progressCalculator);
                }
            }
        }

        internal void TransitScene(ReplaceCommand cmd, ISceneReplaceHandler handler)
        {
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.FadeOut(settings.fadeOutDuration);
            }
            // Input is disabled even when StartLoadingSceneWithCheck then drops the request
            // because a load is already running.
            DisableDeviceInput();
            DisableUIInput();

            StartCoroutine(StartLoadingSceneWithCheck(cmd, handler));
        }
    }

    
    /// <summary>
    /// On fade-out this handler loads the stage data for its key and registers it as the launchable
    /// stage. It then builds the combat scene list from that stage's background.
    /// </summary>
    class SceneReplacerHandler_Combat : ISceneReplaceHandler 
    {
        public bool NextScenesDefined
        {
            get { return true; }
        }

        private readonly StageKey key;
        private readonly SceneNameGroup group;

        public SceneReplacerHandler_Combat(StageKey key, SceneNameGroup group)
        {
            this.key = key;
            this.group = group;
        }

        public void OnFadeOut ()
        {
            StageModel model;
            OverrideConfig over;
            ConfigModel config;
            string filepath;
            // LoadModel fills the stage model, config, override and file path; on failure only the
            // path is logged.
            var succ = key.LoadModel (out model, out config, out over, out filepath);
            // When loading fails, the error is logged and the default stage is registered, as
            // the combat scene does for a missing stage, so no earlier stage is launched.
            if (!succ) {
                Debug.LogError (filepath);
                LaunchableStageRegistry.Register (LaunchableStage.DefaultValue);
                return;
            }


            var launchableStage = 
                new LaunchableStage (model, key, over, config);
            LaunchableStageRegistry.Register (launchableStage);
        }

        public ReplaceSubCommand[] GetNextScenes()
        {
            // Depends on OnFadeOut having registered a stage, which StartLoadingScene ensures by
            // calling it first.
            BackgroundType background = LaunchableStageRegistry.Current.Config.background;
            bool tutorialActive = TutorialConfig.Instance.Active;
            ReplaceSubCommand[] scenes = group.CreateCombatSubCommands(background, tutorialActive);
            return scenes;
        }
    }

    class SceneReplacerHandler_Dummy : ISceneReplaceHandler 
    {
        /// <summary>
        /// Stateless, so one shared instance serves every menu transition, and the command keeps
        /// its own scene list.
        /// </summary>
        public static readonly ISceneReplaceHandler Instance = new SceneReplacerHandler_Dummy();

        public bool NextScenesDefined
        {
            get { return false; }
        }

        public ReplaceSubCommand[] GetNextScenes()
        {
            return null;
        }

        public void OnFadeOut ()
        {
        }
    }





    /// <summary>
    /// Keeps a coroutine waiting while a SceneReplacer exists and its IsCompleted is false; with no
    /// replacer, waiting ends at once.
    /// </summary>
    class WaitForSceneReplace : CustomYieldInstruction
    {
        public override bool keepWaiting
        {
            get
            {
                var replacer = SceneReplacer.Instance;
                if (replacer == null) return false;
                if (replacer.IsCompleted) return false;
                return true;
            }
        }
    }

    
}
