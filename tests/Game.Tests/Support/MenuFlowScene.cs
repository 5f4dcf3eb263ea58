using Assets.Game.Installers;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Credits;
using Assets.Game.UI.Menus.Extra;
using Assets.Game.UI.Menus.Option;
using Assets.Game.UI.Menus.Root;
using Assets.Game.UI.Menus.StageSelect;
using Assets.Game.UI.Menus.Title;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Buttons;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The menu part of Mobile_MainMenu: MenuManager with the title and root views, the root's four buttons and its
    /// stage select, option and credit panels, and the dev menu installer MenuManager is injected from. Manage is left
    /// out (see MenuFlowTests).
    /// </summary>
    sealed class MenuFlowScene
    {
        public MenuManager Manager;
        public TitleMenuView Title;
        public RootMenuView Root;
        public HoverableButton StartButton;
        public StageSelectMenuView StageSelect;
        public CreditMenuView Credit;

        public static MenuFlowScene Build()
        {
            var s = new MenuFlowScene();
            // the stage select panel and its installers share the scene context with the dev menu installer
            s.StageSelect = StageSelectScene.Build(scene => new Zenject.MonoInstaller[] { s.Fill(scene) });
            return s;
        }

        DevMenuInstaller Fill(GameObject scene)
        {
            var s = this;
            var menu = MenuScene.Child<Transform>(scene, "Menu").gameObject;
            var dev = menu.AddComponent<DevMenuInstaller>();
            dev.devRootMenuViewPrefab = DevRootPrefab();
            dev.cheatMenuViewPrefab = EngineHost.CreatePrefab("Cheat").AddComponent<CheatMenuView>();
            dev.cheatMenuViewPrefab.moneyPlusButton = MenuScene.LabelledButton(dev.cheatMenuViewPrefab.gameObject, "Plus");
            dev.cheatMenuViewPrefab.moneyMinusButton = MenuScene.LabelledButton(dev.cheatMenuViewPrefab.gameObject, "Minus");
            dev.testStageSelectViewPrefab = EngineHost.CreatePrefab("TestStageSelect").AddComponent<TestStageSelectView>();
            dev.crashlyticsMenuViewPrefab = EngineHost.CreatePrefab("Crashlytics").AddComponent<CrashlyticsMenuView>();
            dev.vrconfigMenuViewPrefab = EngineHost.CreatePrefab("VRConfig").AddComponent<VRConfigMenuView>();
            dev.tutorialMenuViewPrefab = EngineHost.CreatePrefab("Tutorial").AddComponent<TutorialMenuView>();

            s.Manager = menu.AddComponent<MenuManager>();
            s.Manager.obj_option = new GameObject("Option");
            s.Manager.obj_reset = new GameObject("Reset");

            s.Title = MenuScene.Child<TitleMenuView>(menu, "Title");
            var logo = new GameObject("Logo");
            logo.transform.SetParent(s.Title.transform, false);
            logo.AddComponent<Animator>();
            EngineTestAccess.Set(s.Title, "logo", logo);
            var start = MenuScene.Child<TitleStartButton>(s.Title.gameObject, "StartButton");
            s.StartButton = start.gameObject.AddComponent<HoverableButton>();
            EngineTestAccess.Set(s.Title, "gameStartButton", start);

            s.Root = MenuScene.Child<RootMenuView>(menu, "Root");
            EngineTestAccess.Set(s.Root, "playGameButton", RootButton(s.Root, RootMenuButtonType.PlayGame));
            EngineTestAccess.Set(s.Root, "manageButton", RootButton(s.Root, RootMenuButtonType.Manage));
            EngineTestAccess.Set(s.Root, "optionButton", RootButton(s.Root, RootMenuButtonType.Option));
            EngineTestAccess.Set(s.Root, "creditButton", RootButton(s.Root, RootMenuButtonType.Credit));
            EngineTestAccess.Set(s.Root, "optionPanel", OptionPanel(s.Root.gameObject));
            s.Credit = MenuScene.Child<CreditMenuView>(s.Root.gameObject, "Credit");
            EngineTestAccess.Set(s.Credit, "_menuType", RootMenuButtonType.Credit);
            EngineTestAccess.Set(s.Credit, "creditText", new TextAsset("# no rows\n"));
            EngineTestAccess.Set(s.Credit, "content", new GameObject("Content").transform);
            EngineTestAccess.Set(s.Root, "creditPanel", s.Credit);
            s.Manager.title = s.Title;
            s.Manager.root = s.Root;

            var stageSelect = scene.GetComponentInChildren<StageSelectMenuView>(true);
            EngineTestAccess.Set(stageSelect, "_menuType", RootMenuButtonType.PlayGame);
            EngineTestAccess.Set(s.Root, "stageSelectPanel", stageSelect);
            return dev;
        }

        static RootMenuButton RootButton(RootMenuView root, RootMenuButtonType type)
        {
            var button = MenuScene.Child<RootMenuButton>(root.gameObject, type + "Button");
            button.gameObject.AddComponent<HoverableButton>();
            EngineTestAccess.Set(button, "_buttonType", type);
            var model = new GameObject("Model");
            model.transform.SetParent(button.transform, false);
            model.AddComponent<Animator>();
            model.AddComponent<Canvas>();
            return button;
        }

        static DevRootMenuView DevRootPrefab()
        {
            var prefab = EngineHost.CreatePrefab("DevRoot");
            var view = prefab.AddComponent<DevRootMenuView>();
            view.btn_crashlytics = MenuScene.Child<Button>(prefab, "Crashlytics");
            view.btn_testStageSelect = MenuScene.Child<Button>(prefab, "TestStageSelect");
            view.btn_vrconfig = MenuScene.Child<Button>(prefab, "VRConfig");
            view.btn_cheat = MenuScene.Child<Button>(prefab, "Cheat");
            view.btn_tutorial = MenuScene.Child<Button>(prefab, "Tutorial");
            return view;
        }

        static OptionMenuView OptionPanel(GameObject parent)
        {
            var option = MenuScene.Child<OptionMenuView>(parent, "OptionMenuView");
            var go = option.gameObject;
            EngineTestAccess.Set(option, "_menuType", RootMenuButtonType.Option);
            option.languageButton = MenuScene.Child<Button>(go, "LanguageButton");
            option.languageButton.gameObject.AddComponent<Image>();
            option.titleText = MenuScene.Child<TextMeshPro>(go, "Title");
            option.flagSprites = new OptionMenuView.FlagSprites { english = new Sprite(), korean = new Sprite() };
            EngineTestAccess.Set(option, "_brightnessModifier", go.AddComponent<BrightnessModifier>());
            var reset = MenuScene.Child<ResetPopupView>(go, "ResetPopup");
            EngineTestAccess.Set(reset, "backbutton", MenuScene.Child<Button>(reset.gameObject, "Back"));
            EngineTestAccess.Set(reset, "resetbutton", MenuScene.Child<Button>(reset.gameObject, "Reset"));
            EngineTestAccess.Set(option, "resetPopup", reset);
            var popup = MenuScene.Child<LanguagePopupView>(go, "LanguagePopup");
            popup.backbutton = MenuScene.Child<Button>(popup.gameObject, "Back");
            popup.languageButton_english = MenuScene.Child<Button>(popup.gameObject, "Button_English");
            popup.languageButton_korean = MenuScene.Child<Button>(popup.gameObject, "Button_Korean");
            EngineTestAccess.Set(option, "languagePopup", popup);
            return option;
        }
    }
}
