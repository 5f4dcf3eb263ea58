/*
 * Builds the menu fixtures for tests. MenuScene loads the persistent databases and builds one
 * shared root holding the device buttons, the language and font selectors, a popup factory with a
 * modal popup prefab, and the UIManager. StageSelectScene first runs a project-level Zenject
 * context holding the sound, settings and shared-prefab installers, and makes its container the
 * parent container. It then builds the inactive MainMenu object with its scene installer, the main
 * menu installer with the stage list prefabs, and the stage select view, and activates it last.
 * Private serialized fields are filled by name through EngineTestAccess.
 */
using Assets.Game.Options;
using Assets.Game.Players;
using Assets.Game.Tutorials;
using Assets.Game.UI.Popups;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Devices;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The objects the shared and menu scenes hold for the menus: the option database loaded as its facade does, the
    /// device buttons (with the predefined ones: the Daydream close and home buttons), the UI manager with its popup
    /// factory, the camera and the language selector. (The other saves load through the menu scene's initializer:
    /// StageSelectScene.)
    /// </summary>
    static class MenuScene
    {
        /// <summary>
        /// Loads the history, player, tutorial and option singletons in that order; Shared repeats
        /// only the option load.
        /// </summary>
        public static void LoadDatabases()
        {
            HistoryDatabase.Instance.Load();
            PlayerPersistentDatabase.Instance.Load();
            TutorialDatabase.Instance.Load();
            OptionDatabase.Instance.Load();
        }

        /// <summary>Device buttons, UIManager (+ PopupFactory with a modal popup prefab: message and OK button), main camera, language selector.</summary>
        public static UIManager Shared()
        {
            OptionDatabase.Instance.Load();
            if (Assets.QuaneRio.Utils.PlatformConfig.Instance == null) // the launcher's PlatformSelector sets it
                Assets.QuaneRio.Utils.PlatformConfig.Instance = new Assets.QuaneRio.Utils.PlatformConfig();
            // Unity's Camera.main looks up a camera by the MainCamera tag, so the tag is set as
            // well as the Camera component.
            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();

            var root = new GameObject("Shared");
            // Unity defers Awake and OnEnable for components added to an inactive object until it
            // activates. Keeping the root inactive lets every component and private field be set
            // first.
            root.SetActive(false);
            root.AddComponent<DeviceBackButton>();
            root.AddComponent<DevicePauseButton>();
            root.AddComponent<DeviceSubmitButton>();
            root.AddComponent<DevicePredefinedButton>();
            var languages = root.AddComponent<LanguageSelector>();
            // The font selector gets the same LanguageSelector instance that was added just above.
            root.AddComponent<FontSelector>().langsel = languages;
            var factory = root.AddComponent<PopupFactory>();
            // The modal prefab is set before UIManager is added and the root is activated, so it
            // is in place when their Awake runs.
            EngineTestAccess.Set(factory, "modalPrefab", ModalPopupPrefab());
            var ui = root.AddComponent<UIManager>();
            // Activation runs the deferred Awake calls of all seven components together.
            root.SetActive(true);
            return ui;
        }

        /// <summary>
        /// Builds the modal popup as a prefab with an Animator, a ModalPopup and three child
        /// elements wired into its private fields.
        /// </summary>
        static GameObject ModalPopupPrefab()
        {
            var prefab = EngineHost.CreatePrefab("ModalPopup");
            prefab.AddComponent<Animator>(); // its open and close animations
            var popup = prefab.AddComponent<ModalPopup>();
            var ok = Child<Button>(prefab, "OkButton"); // a message with one OK button, no close button: back dismisses it
            EngineTestAccess.Set(popup, "okButton", ok);
            // The button label is a child of the OK button's own object, not of the prefab root.
            EngineTestAccess.Set(popup, "buttonText", Child<Text>(ok.gameObject, "ButtonText"));
            EngineTestAccess.Set(popup, "messageText", Child<Text>(prefab, "MessageText"));
            return prefab;
        }

        /// <summary>
        /// Creates a new object with the given name under the parent and returns the component of
        /// type T added to it. Passing false to SetParent keeps the child's local transform at its
        /// new-object defaults.
        /// </summary>
        public static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        /// <summary>A button with a label child, as the menu prefabs lay them out.</summary>
        public static Button LabelledButton(GameObject parent, string name)
        {
            var button = Child<Button>(parent, name);
            // The label is always named "Text". Only the button is returned, so callers reach the
            // label through the button's object.
            Child<Text>(button.gameObject, "Text");
            return button;
        }
    }

    /// <summary>
    /// The stage select panel of Mobile_MainMenu: its MainMenuInstaller holds the stage list prefab (handler, view,
    /// a 2x5 button matrix and the six stage button prefabs), its SceneInstaller_MainMenu the scene initializer that
    /// creates the shared prefabs (which loads the saves); the project container holds the UI clips, the settings and
    /// SharedPrefabInstaller with the sound effect manager and database facade prefabs.
    /// </summary>
    static class StageSelectScene
    {
        /// <param name="addToScene">fills the rest of the (still inactive) scene, returning its further installers</param>
        public static Assets.Game.UI.Menus.StageSelect.StageSelectMenuView Build(System.Func<GameObject, Zenject.MonoInstaller[]> addToScene = null)
        {
            // The project context is built and run first, and everything in it is set up before
            // the menu scene exists.
            var project = new GameObject("ProjectContext");
            var clips = project.AddComponent<Assets.Game.Installers.Sounds.AudioClipInstaller>();
            clips.uiClipAssets = new Assets.Game.Sounds.UIClipAssets();
            clips.soundEffectAssets = new Assets.Game.Installers.Sounds.SoundEffectAssets();
            var globalClips = project.AddComponent<Assets.Game.Installers.Sounds.GlobalClipInstaller>();
            // Only these two global UI clips are given values, as empty AudioClip instances.
            globalClips.globalUiClipAssets = new Assets.Game.Sounds.GlobalUIClipAssets { button_click_3 = new AudioClip(), button_2d = new AudioClip() };
            var settings = project.AddComponent<Assets.Game.Installers.DefaultSettingsInstaller>();
            settings.volumeTablePrefab = EngineHost.CreatePrefab("VolumeTable").AddComponent<Assets.Game.Sounds.VolumeTable>();
            // An empty tuple array gives the volume table zero entries instead of a null field.
            EngineTestAccess.Set(settings.volumeTablePrefab, "tuples", new Assets.Game.Sounds.VolumeTable.Tuple[0]);
            var shared = project.AddComponent<Assets.Game.Installers.Scenes.SharedPrefabInstaller>();
            shared.soundEffectManagerPrefab = SoundEffectManagerPrefab();
            shared.dbPrefab_history = EngineHost.CreatePrefab("DB_History").AddComponent<Assets.Game.DataSheets.DatabaseFacade_History>();
            shared.dbPrefab_player = EngineHost.CreatePrefab("DB_Player").AddComponent<Assets.Game.DataSheets.DatabaseFacade_Player>();
            shared.dbPrefab_tutorial = EngineHost.CreatePrefab("DB_Tutorial").AddComponent<Assets.Game.DataSheets.DatabaseFacade_Tutorial>();
            var projectContext = project.AddComponent<Zenject.SceneContext>();
            // Run uses these four installers in this order.
            projectContext.Installers.AddRange(new Zenject.MonoInstaller[] { clips, globalClips, settings, shared });
            projectContext.Run();
            // This must be set before the MainMenu object activates below, so the scene's context
            // is created with the project container as its parent.
            Zenject.SceneContext.ParentContainer = projectContext.Container;

            var scene = new GameObject("MainMenu");
            // The scene stays inactive while installers, the initializer child and the panel are
            // attached; activation happens only at the end.
            scene.SetActive(false);
            scene.AddComponent<Assets.Game.Util.CoroutineRunner>();
            var sceneInstaller = scene.AddComponent<Assets.Game.Installers.Scenes.SceneInstaller_MainMenu>();
            sceneInstaller.sceneInitializer = MenuScene.Child<Assets.Game.Scenes.SceneInitializer_MainMenu>(scene, "SceneInitializer");
            var installer = scene.AddComponent<Assets.Game.Installers.MainMenuInstaller>();
            installer.stageListPrefab = StageListPrefab().GetComponent<Assets.Game.UI.Menus.StageSelect.StageListViewHandler>();
            // The coming-soon prefab is a bare view from StageListViewPrefab, without the handler
            // and button prefabs that StageListPrefab adds.
            installer.stageListComingSoonPrefab = StageListViewPrefab("StageListView_ComingSoon");
            var panel = MenuScene.Child<Assets.Game.UI.Menus.StageSelect.StageSelectMenuView>(scene, "StageSelect");
            var ctx = scene.AddComponent<Zenject.SceneContext>();
            ctx.Installers.Add(sceneInstaller);
            ctx.Installers.Add(installer);
            // When addToScene is given, it gets the still-inactive scene object, and the
            // installers it returns go after the two fixed ones. When it is null, only those two
            // run.
            if (addToScene != null) ctx.Installers.AddRange(addToScene(scene));
            scene.SetActive(true);
            // Returns the StageSelect child's view. The scene and project objects are reachable
            // only through it and the scene graph.
            return panel;
        }

        /// <summary>The sound effect manager with its nine pools, each pooling a sound effect prefab.</summary>
        static Assets.Game.Sounds.SoundEffectManager SoundEffectManagerPrefab()
        {
            var prefab = EngineHost.CreatePrefab("SoundEffectManager");
            var manager = prefab.AddComponent<Assets.Game.Sounds.SoundEffectManager>();
            var effect = EngineHost.CreatePrefab("SoundEffect");
            effect.AddComponent<AudioSource>();
            effect.AddComponent<Assets.Game.Sounds.SpawnableSoundEffect>();
            // Each name is both the manager's private pool field and the name of the child that
            // holds that pool.
            foreach (var field in new[] { "pool_ui", "pool_ui_realtime", "pool_mono", "pool_sfx", "pool_loopSfx", "pool_sfx_highPriority",
                                          "pool_combat_sfx", "pool_combat_loopSfx", "pool_combat_sfxHighPriority" })
            {
                var pool = MenuScene.Child<Assets.Game.Sounds.SpawnableSoundEffectPool>(prefab, field);
                // All nine pools share this one SpawnableSoundEffect prefab with its AudioSource.
                pool.Prefab = effect;
                EngineTestAccess.Set(manager, field, pool);
            }
            return manager;
        }

        /// <summary>
        /// Builds a StageListView prefab with its two images, two TextMeshPro texts and close, next
        /// and prev buttons, all as named children.
        /// </summary>
        static Assets.Game.UI.Menus.StageSelect.StageListView StageListViewPrefab(string name)
        {
            var prefab = EngineHost.CreatePrefab(name);
            var view = prefab.AddComponent<Assets.Game.UI.Menus.StageSelect.StageListView>();
            view.elem_nextImage = MenuScene.Child<Image>(prefab, "NextImage");
            view.elem_prevImage = MenuScene.Child<Image>(prefab, "PrevImage");
            view.elem_gearText = MenuScene.Child<TMPro.TextMeshPro>(prefab, "GearText");
            view.elem_titleText = MenuScene.Child<TMPro.TextMeshPro>(prefab, "TitleText");
            view.elem_closeButton = MenuScene.Child<Button>(prefab, "Close");
            view.elem_nextButton = MenuScene.Child<Button>(prefab, "Next");
            // The next and prev buttons get an Image on their own objects, separate from the
            // NextImage and PrevImage children.
            view.elem_nextButton.gameObject.AddComponent<Image>();
            view.elem_prevButton = MenuScene.Child<Button>(prefab, "Prev");
            view.elem_prevButton.gameObject.AddComponent<Image>();
            return view;
        }

        /// <summary>
        /// The handler sits on the view's own object, and the whole object is returned as the stage
        /// list prefab.
        /// </summary>
        static GameObject StageListPrefab()
        {
            var view = StageListViewPrefab("StageListView");
            var handler = view.gameObject.AddComponent<Assets.Game.UI.Menus.StageSelect.StageListViewHandler>();
            handler.normal_buttonPrefab = StageButton<Assets.Game.UI.Menus.StageSelect.NormalStageButton>("NormalStageButton");
            handler.normal_lockButtonPrefab = StageButton<Assets.Game.UI.Menus.StageSelect.NormalStageLockButton>("NormalStageLockButton");
            // The challenge and boss slots reuse the NormalStageButton and NormalStageLockButton
            // types; only the prefab names differ.
            handler.challenge_buttonPrefab = StageButton<Assets.Game.UI.Menus.StageSelect.NormalStageButton>("ChallengeStageButton");
            handler.challenge_lockButtonPrefab = StageButton<Assets.Game.UI.Menus.StageSelect.NormalStageLockButton>("ChallengeStageLockButton");
            handler.boss_buttonPrefab = StageButton<Assets.Game.UI.Menus.StageSelect.NormalStageButton>("BossStageButton");
            handler.boss_lockButtonPrefab = StageButton<Assets.Game.UI.Menus.StageSelect.NormalStageLockButton>("BossStageLockButton");
            // The position matrix is a private field, filled with a ButtonPositionMatrix child
            // named "Matrix".
            EngineTestAccess.Set(handler, "_positionMatrix", MenuScene.Child<Assets.Game.UI.Menus.StageSelect.ButtonPositionMatrix>(view.gameObject, "Matrix"));
            return view.gameObject;
        }

        /// <summary>
        /// Builds one stage button prefab of type T. Its Button sits on the prefab root, its name
        /// text on a child, and its three gear images on children Gear1 to Gear3, in that order.
        /// </summary>
        static GameObject StageButton<T>(string name) where T : Assets.Game.UI.Menus.StageSelect.AbstractStageButton
        {
            var prefab = EngineHost.CreatePrefab(name);
            var button = prefab.AddComponent<T>();
            EngineTestAccess.Set(button, "button", prefab.AddComponent<Button>());
            EngineTestAccess.Set(button, "nameText", MenuScene.Child<Text>(prefab, "Name"));
            EngineTestAccess.Set(button, "gears", new[] { MenuScene.Child<Image>(prefab, "Gear1"), MenuScene.Child<Image>(prefab, "Gear2"), MenuScene.Child<Image>(prefab, "Gear3") });
            return prefab;
        }
    }

    /// <summary>The engine's serialized-field setter for helpers outside EngineTest.</summary>
    class EngineTestAccess : EngineTest
    {
        /// <summary>
        /// Lets the static helpers above, which are not EngineTest subclasses, reach EngineTest's
        /// SetSerialized and GetSerialized through public statics.
        /// </summary>
        public static void Set(object target, string field, object value) { SetSerialized(target, field, value); }
        public static T Get<T>(object target, string field) { return GetSerialized<T>(target, field); }
    }
}
