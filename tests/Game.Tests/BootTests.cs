/*
 * Drives the game's boot through the engine host and checks the scenes, singletons and menu state
 * it leaves behind. The launcher test builds Shared_DontDestroy in code through BuildSharedScene,
 * waits for SceneReplacer to finish and compares the loaded scene list, which gains a tutorial
 * scene when the tutorial is active. The save test writes history and player saves, clears the
 * loaded models and builds the menu flow, so every value it checks must come back from disk. Both
 * tests swap the static TutorialConfig.Instance and restore it in finally.
 */
using System.Linq;
using Assets.Game.DataSheets;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using Assets.Game.UI.Cameras;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Loadings;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Root;
using Assets.Game.UI.Menus.StageSelect;
using Assets.Game.UI.Scenes;
using Assets.QuaneRio.UI.Devices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Xunit;

namespace Game.Tests
{
    /// <summary>From the launcher, Shared_DontDestroy's SceneReplacer boots into the main menu's scenes, whose
    /// initializer loads the saves.</summary>
    public class BootTests : EngineTest
    {
        /// <summary>
        /// MenuManager.DirectAccessState is static, so the Root state set by the save test would
        /// otherwise carry into the next test, where the boot test expects Title.
        /// </summary>
        public override void Dispose()
        {
            MenuManager.DirectAccessState = MenuManager.DefaultDirectAccessState;
            base.Dispose();
        }

        [Theory]
        [InlineData(false, new[] { "Shared_DontDestroy", "Mobile_Background_Menu", "Mobile_MainMenu" })]
        [InlineData(true, new[] { "Shared_DontDestroy", "Mobile_Background_Menu", "Mobile_MainMenu", "Mobile_MainMenu_Tutorial" })]
        public void BootsIntoTheMenuScenesInOrder(bool tutorial, string[] scenes)
        {
            // Kept and put back in finally, since TutorialConfig.Instance is static and shared by
            // every test.
            var previous = TutorialConfig.Instance;
            var config = new TutorialConfig();
            SetSerialized(config, "active", tutorial);
            TutorialConfig.Instance = config;
            // Loading Shared_DontDestroy by name now runs BuildSharedScene; the entry is removed
            // in finally so later tests don't get this builder.
            EngineHost.SceneBuilders["Shared_DontDestroy"] = scene => BuildSharedScene();
            try
            {
                Program.LoadLauncherScene(gvr_use: true, ovr_use: false, osvr_use: false);
                EngineHost.Step(0.5f);
                Assert.Equal("Shared_DontDestroy", SceneManager.GetActiveScene().name);
                var replacer = SceneReplacer.Instance;
                Assert.False(replacer.IsCompleted); // the first transit is under way
                Assert.Equal(MenuStateType.Title, MenuManager.DirectAccessState);

                // Exceptions are asserted before completion, so a failed wait reports the logged
                // exception rather than only a false result.
                EngineHost.RunUntil(() => replacer.IsCompleted, 600);
                Assert.Empty(EngineHost.LoggedExceptions);
                Assert.True(replacer.IsCompleted);
                // One more second after completion gives the work that follows the transit time to
                // run, and to log, before the checks.
                EngineHost.Step(1f);

                Assert.Empty(EngineHost.LoggedExceptions);
                // the background replaced every scene (Single), the rest were added in order
                var loaded = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
                // Skip(1) drops Shared_DontDestroy from the expected list: with tutorial false
                // that leaves Mobile_Background_Menu then Mobile_MainMenu, and with tutorial true
                // Mobile_MainMenu_Tutorial follows them.
                Assert.Equal(scenes.Skip(1), loaded);
                // the shared objects were registered persistent, so the Single load kept them
                Assert.True(replacer != null && LoadingView.Instance != null);
                Assert.Equal("Mobile_Background_Menu", SceneManager.GetActiveScene().name);
                // After the boot the loading view is hidden, the camera fade is back to zero alpha
                // and the device back button accepts clicks again.
                Assert.False(LoadingView.Instance.gameObject.activeSelf);
                Assert.Equal(0f, VRCameraFade.Instance.CurrentAlpha); // faded back in
                Assert.True(DeviceBackButton.Instance.ClickEnabled);
            }
            finally
            {
                EngineHost.SceneBuilders.Remove("Shared_DontDestroy");
                TutorialConfig.Instance = previous;
            }
        }

        /// <summary>On the first boot nothing is loaded until the menu scene's SceneInitializer_MainMenu creates the
        /// project's database facades: the saved history unlocks Manage on the root menu (tutorial on) and gives stage
        /// select its stars, and the saved player's money is the one loaded.</summary>
        [Fact]
        public void FirstBootIntoTheMenuShowsTheSavesTheSceneInitializerLoads()
        {
            // The saves are written first: stage 1-1 cleared with star flags true, false, true,
            // stage 1-2 cleared, and 1234 money for the player.
            InstallDataSheets();
            var history = HistoryDatabase.Instance; // an earlier run's play, saved
            history.Load();
            history.Model.IncreaseClearCount(StageKey.FromWorldStageNum(1, 1));
            history.Model.UpdateStarCount(StageKey.FromWorldStageNum(1, 1), true, false, true);
            history.Model.IncreaseClearCount(StageKey.FromWorldStageNum(1, 2));
            history.Save();
            var player = PlayerPersistentDatabase.Instance;
            player.Load();
            player.Model.MoneyView.Gain(1234);
            player.Save();
            // Nulling both models leaves nothing in memory, so the values asserted below can only
            // have come from the loaded saves.
            history.Model = null; // a new run: nothing loaded yet
            player.Model = null;
            var previous = TutorialConfig.Instance;
            TutorialConfig.Instance = new TutorialConfig { featureUnlockStages = new TutorialConfig.FeatureUnlockStages() };
            SetSerialized(TutorialConfig.Instance, "active", true);
            try
            {
                MenuScene.Shared();
                MenuManager.DirectAccessState = MenuStateType.Root;
                var s = MenuFlowScene.Build();
                EngineHost.Run(10);
                // The wait ends when stage select's panel group has PlayGame selected, the point
                // at which the checks below run.
                Assert.True(EngineHost.RunUntil(() => s.StageSelect.PanelGroup.SelectedType == RootMenuButtonType.PlayGame, 600));

                Assert.Equal(1234, Object.FindObjectOfType<DatabaseFacade_Player>().GetModel().Money);
                Assert.True(s.Root.GetButton(RootMenuButtonType.Manage).gameObject.activeSelf);
                var first = s.StageSelect.GetComponentsInChildren<AbstractStageButton>().First(b => b.Key.StageName == "Normal_0101");
                // Each gear's active flag must match the star flags saved above: true, false,
                // true.
                Assert.Equal(new[] { true, false, true }, GetSerialized<Image[]>(first, "gears").Select(g => g.gameObject.activeSelf).ToArray());
                Assert.Empty(EngineHost.LoggedExceptions);
            }
            finally
            {
                TutorialConfig.Instance = previous;
            }
        }

        /// <summary>Shared_DontDestroy: the scene replacer with the camera fade, the device buttons and the crane pointer.</summary>
        static void BuildSharedScene()
        {
            // The root stays inactive while components are added and their serialized fields
            // wired, so Unity runs their Awake only when the root is activated at the end, with
            // every reference already set.
            var root = new GameObject("SharedRoot");
            root.SetActive(false);
            root.AddComponent<VRCameraFade>();
            root.AddComponent<DeviceBackButton>();
            root.AddComponent<DevicePauseButton>();
            root.AddComponent<DeviceSubmitButton>();

            var pointer = new GameObject("Pointer");
            pointer.transform.SetParent(root.transform);
            MenuScene.Child<Canvas>(pointer, "Canvas");
            MenuScene.Child<UnityEngine.UI.Image>(pointer, "Image");
            pointer.AddComponent<PointingRenderer>();
            pointer.AddComponent<SharedPointingRaycast>();
            var pointing = pointer.AddComponent<PointingDevice>();
            SetSerialized(pointing, "endTr", MenuScene.Child<Transform>(pointer, "End"));
            var gvr = MenuScene.Child<CustomGvrPointerInputModule>(root, "GvrPointerInputModule");
            var cursor = new GameObject("GvrCursor");
            // The cursor object starts inactive and is handed to the input module through its
            // serialized cursor field.
            cursor.SetActive(false);
            cursor.transform.SetParent(gvr.transform);
            SetSerialized(gvr, "cursor", cursor);
            var crane = MenuScene.Child<CraneDevice>(root, "Crane");
            SetSerialized(crane, "pointingDev", pointing);
            SetSerialized(crane, "modelTransform", MenuScene.Child<Transform>(crane.gameObject, "Model"));
            MenuScene.Child<SkinnedMeshRenderer>(crane.gameObject, "Mesh");

            var replacer = MenuScene.Child<SceneReplacer>(root, "SceneReplacer");
            SetSerialized(replacer, "settings", new SceneReplaceSettings());
            // MainMenu_Title is the replacer's first destination, the transit the boot test waits
            // on.
            replacer.initialScene = InitialSceneType.MainMenu_Title;
            root.SetActive(true);
        }
    }
}
