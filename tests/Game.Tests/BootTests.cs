using System.Linq;
using Assets.Game.Tutorials;
using Assets.Game.UI.Cameras;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Loadings;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Scenes;
using Assets.QuaneRio.UI.Devices;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;
using Xunit;

namespace Game.Tests
{
    /// <summary>J2: from the launcher, Shared_DontDestroy's SceneReplacer boots into the main menu's scenes.</summary>
    public class BootTests : EngineTest
    {
        [Theory]
        [InlineData(false, new[] { "Shared_DontDestroy", "Mobile_Background_Menu", "Mobile_MainMenu" })]
        [InlineData(true, new[] { "Shared_DontDestroy", "Mobile_Background_Menu", "Mobile_MainMenu", "Mobile_MainMenu_Tutorial" })]
        public void BootsIntoTheMenuScenesInOrder(bool tutorial, string[] scenes)
        {
            MenuScene.LoadDatabases();
            var previous = TutorialConfig.Instance;
            var config = new TutorialConfig();
            SetSerialized(config, "active", tutorial);
            TutorialConfig.Instance = config;
            EngineHost.SceneBuilders["Shared_DontDestroy"] = scene => BuildSharedScene();
            try
            {
                Program.LoadLauncherScene(gvr_use: true, ovr_use: false, osvr_use: false);
                EngineHost.Step(0.5f);
                Assert.Equal("Shared_DontDestroy", SceneManager.GetActiveScene().name);
                var replacer = SceneReplacer.Instance;
                Assert.False(replacer.IsCompleted); // the first transit is under way
                Assert.Equal(MenuStateType.Title, MenuManager.DirectAccessState);

                EngineHost.RunUntil(() => replacer.IsCompleted, 600);
                Assert.Empty(EngineHost.LoggedExceptions);
                Assert.True(replacer.IsCompleted);
                EngineHost.Step(1f);

                Assert.Empty(EngineHost.LoggedExceptions);
                // the background replaced every scene (Single), the rest were added in order
                var loaded = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
                Assert.Equal(scenes.Skip(1), loaded);
                // the shared objects were registered persistent, so the Single load kept them
                Assert.True(replacer != null && LoadingView.Instance != null);
                Assert.Equal("Mobile_Background_Menu", SceneManager.GetActiveScene().name);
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

        /// <summary>Shared_DontDestroy: the scene replacer with the camera fade, the device buttons and the crane pointer.</summary>
        static void BuildSharedScene()
        {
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
            cursor.SetActive(false);
            cursor.transform.SetParent(gvr.transform);
            SetSerialized(gvr, "cursor", cursor);
            var crane = MenuScene.Child<CraneDevice>(root, "Crane");
            SetSerialized(crane, "pointingDev", pointing);
            SetSerialized(crane, "modelTransform", MenuScene.Child<Transform>(crane.gameObject, "Model"));
            MenuScene.Child<SkinnedMeshRenderer>(crane.gameObject, "Mesh");

            var replacer = MenuScene.Child<SceneReplacer>(root, "SceneReplacer");
            SetSerialized(replacer, "settings", new SceneReplaceSettings());
            replacer.initialScene = InitialSceneType.MainMenu_Title;
            root.SetActive(true);
        }
    }
}
