/*
 * Builds, in plain objects, the main menu that the menu tests drive: MenuManager with its title,
 * root and manage views, the root's buttons and panels, and the dev menu installer with its
 * prefabs. MenuFlowScene.Build hands its Fill method to StageSelectScene.Build, which gives Fill
 * the scene GameObject. Fill wires the menu under that scene's "Menu" child and returns the
 * installers to add. ManageScene makes the manage view, its piece groups and piece prefabs, the
 * detail view prefabs set on MainMenuInstaller, and a ManagePieceGroupInstaller holding every
 * piece prefab. Each panel's _menuType matches the RootMenuButtonType of the root button it goes
 * with.
 */
using Assets.Game.Installers;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Credits;
using Assets.Game.Core;
using Assets.Game.UI.Menus.Extra;
using Assets.Game.UI.Menus.Manage;
using Assets.Game.UI.Menus.Manage.FieldRows;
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
    /// stage select, option and credit panels, the manage view (its detail view prefabs on MainMenuInstaller, its
    /// pieces on ManagePieceGroupInstaller) and the dev menu installer MenuManager is injected from.
    /// </summary>
    sealed class MenuFlowScene
    {
        /// <summary>
        /// Every handle except StageSelect is assigned inside Fill, so it stays null until
        /// StageSelectScene.Build has called Fill. StageSelect is the only one set from Build's own
        /// return value.
        /// </summary>
        public MenuManager Manager;
        public TitleMenuView Title;
        public RootMenuView Root;
        public HoverableButton StartButton;
        public HoverableButton DevButton;
        public StageSelectMenuView StageSelect;
        public CreditMenuView Credit;
        public ManageMenuView Manage;

        public static MenuFlowScene Build()
        {
            var s = new MenuFlowScene();
            // the stage select panel and its installers share the scene context with the dev menu installer
            s.StageSelect = StageSelectScene.Build(s.Fill);
            return s;
        }

        /// <summary>
        /// Expects the scene to carry a MainMenuInstaller component and a StageSelectMenuView
        /// somewhere beneath it, inactive children included. Without the installer,
        /// ManageScene.FillInstaller fails on its first assignment. Without the view, stageSelect
        /// is null when it is set on the root.
        /// </summary>
        Zenject.MonoInstaller[] Fill(GameObject scene)
        {
            var s = this;
            scene.AddComponent<Assets.Game.Main.SystemEventDispatcher>();
            var menu = MenuScene.Child<Transform>(scene, "Menu").gameObject;
            // The dev menu installer sits on the menu object and gets one prefab per dev view: a
            // dev root whose five buttons are named after the other five views, plus the cheat,
            // test stage select, Crashlytics, VR config and tutorial views.
            var dev = menu.AddComponent<DevMenuInstaller>();
            dev.devRootMenuViewPrefab = DevRootPrefab();
            dev.cheatMenuViewPrefab = EngineHost.CreatePrefab("Cheat").AddComponent<CheatMenuView>();
            // The cheat view's three buttons (money plus, money minus, unlock all stages) are
            // labelled buttons made under the cheat prefab itself.
            dev.cheatMenuViewPrefab.moneyPlusButton = MenuScene.LabelledButton(dev.cheatMenuViewPrefab.gameObject, "Plus");
            dev.cheatMenuViewPrefab.moneyMinusButton = MenuScene.LabelledButton(dev.cheatMenuViewPrefab.gameObject, "Minus");
            dev.cheatMenuViewPrefab.unlockAllStageButton = MenuScene.LabelledButton(dev.cheatMenuViewPrefab.gameObject, "Unlock");
            dev.testStageSelectViewPrefab = EngineHost.CreatePrefab("TestStageSelect").AddComponent<TestStageSelectView>();
            dev.crashlyticsMenuViewPrefab = EngineHost.CreatePrefab("Crashlytics").AddComponent<CrashlyticsMenuView>();
            dev.vrconfigMenuViewPrefab = EngineHost.CreatePrefab("VRConfig").AddComponent<VRConfigMenuView>();
            dev.tutorialMenuViewPrefab = EngineHost.CreatePrefab("Tutorial").AddComponent<TutorialMenuView>();

            // MenuManager goes on the same object as DevMenuInstaller; obj_option and obj_reset
            // are bare GameObjects with no components.
            s.Manager = menu.AddComponent<MenuManager>();
            s.Manager.obj_option = new GameObject("Option");
            s.Manager.obj_reset = new GameObject("Reset");

            // The title view gets a Logo child with an Animator, written to its private logo
            // field. It also gets a TitleStartButton child that carries the HoverableButton tests
            // press as StartButton.
            s.Title = MenuScene.Child<TitleMenuView>(menu, "Title");
            var logo = new GameObject("Logo");
            logo.transform.SetParent(s.Title.transform, false);
            logo.AddComponent<Animator>();
            EngineTestAccess.Set(s.Title, "logo", logo);
            var start = MenuScene.Child<TitleStartButton>(s.Title.gameObject, "StartButton");
            s.StartButton = start.gameObject.AddComponent<HoverableButton>();
            EngineTestAccess.Set(s.Title, "gameStartButton", start);

            // Each root button comes from RootButton and is named from its type, so PlayGame gives
            // a child "PlayGameButton" with _buttonType PlayGame.
            s.Root = MenuScene.Child<RootMenuView>(menu, "Root");
            EngineTestAccess.Set(s.Root, "playGameButton", RootButton(s.Root, RootMenuButtonType.PlayGame));
            EngineTestAccess.Set(s.Root, "manageButton", RootButton(s.Root, RootMenuButtonType.Manage));
            EngineTestAccess.Set(s.Root, "optionButton", RootButton(s.Root, RootMenuButtonType.Option));
            EngineTestAccess.Set(s.Root, "creditButton", RootButton(s.Root, RootMenuButtonType.Credit));
            // The dev button is a plain HoverableButton child of the root, kept as DevButton and
            // written to the root's debug_btn_dev field.
            s.DevButton = MenuScene.Child<HoverableButton>(s.Root.gameObject, "DevButton");
            EngineTestAccess.Set(s.Root, "debug_btn_dev", s.DevButton);
            EngineTestAccess.Set(s.Root, "optionPanel", OptionPanel(s.Root.gameObject));
            s.Credit = MenuScene.Child<CreditMenuView>(s.Root.gameObject, "Credit");
            EngineTestAccess.Set(s.Credit, "_menuType", RootMenuButtonType.Credit);
            // The credit text is the single line "# no rows", and content is a new Transform with
            // no parent.
            EngineTestAccess.Set(s.Credit, "creditText", new TextAsset("# no rows\n"));
            EngineTestAccess.Set(s.Credit, "content", new GameObject("Content").transform);
            EngineTestAccess.Set(s.Root, "creditPanel", s.Credit);
            // Title and root are handed to MenuManager directly. The manage view is made only
            // after FillInstaller has set the detail view prefabs on the scene's
            // MainMenuInstaller.
            s.Manager.title = s.Title;
            s.Manager.root = s.Root;
            ManageScene.FillInstaller(scene.GetComponent<MainMenuInstaller>());
            s.Manage = ManageScene.View(menu);
            s.Manager.manage = s.Manage;

            // The stage select panel is found by search, inactive objects included, then given the
            // PlayGame menu type and set as the root's stageSelectPanel.
            var stageSelect = scene.GetComponentInChildren<StageSelectMenuView>(true);
            EngineTestAccess.Set(stageSelect, "_menuType", RootMenuButtonType.PlayGame);
            EngineTestAccess.Set(s.Root, "stageSelectPanel", stageSelect);
            // PieceInstaller must run after ManageScene.View, because it gathers the prefabs of
            // the piece groups that View has just made. The returned order is the dev installer
            // first, then the piece installer.
            return new Zenject.MonoInstaller[] { dev, ManageScene.PieceInstaller(scene) };
        }

        /// <summary>
        /// Besides the HoverableButton and its _buttonType, each button gets a Model child carrying
        /// an Animator and a Canvas.
        /// </summary>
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

        /// <summary>
        /// Returns a prefab holding DevRootMenuView with five Button children, each named after the
        /// dev view it matches.
        /// </summary>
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

        /// <summary>
        /// Builds the option menu under the given parent with Option as its menu type. It has a
        /// language button with an Image, a TextMeshPro title, English and Korean flag sprites, a
        /// BrightnessModifier on the view's own object, and its reset and language popups.
        /// </summary>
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
            // The reset popup's back and reset buttons go into its private fields by name. The
            // language popup's back button and two language buttons are public fields and are set
            // directly.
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

    /// <summary>
    /// The manage menu of Mobile_MainMenu: the view with its money/gear displays, back button and three piece groups;
    /// the detail view prefabs MainMenuInstaller binds; a piece prefab per tower, troop and spell type.
    /// </summary>
    static class ManageScene
    {
        /// <summary>
        /// Replaces the installer's manage menu settings with a default ManageMenuViewSettings. It
        /// also gives the installer one detail view prefab each for unlocks, towers, troops and the
        /// five spell kinds.
        /// </summary>
        public static void FillInstaller(MainMenuInstaller installer)
        {
            installer.manageMenuViewSettings = new ManageMenuViewSettings();
            installer.unlockDetailViewPrefab = DetailPrefab<UnlockDetailView>("Manage_Detail_Unlock");
            // The unlock view's two texts are made under its prefab by name only; no field of the
            // view is assigned for them.
            MenuScene.Child<TextMeshPro>(installer.unlockDetailViewPrefab.gameObject, "UnlockDescText");
            MenuScene.Child<TextMeshPro>(installer.unlockDetailViewPrefab.gameObject, "UnlockStarNum");
            installer.towerDetailViewPrefab = DetailPrefab<TowerDetailView>("Manage_Detail_Tower");
            installer.troopDetailViewPrefab = DetailPrefab<TroopDetailView>("Manage_Detail_Troop");
            installer.spellDetailViewAreaAttackPrefab = DetailPrefab<SpellDetailView_AreaAttack>("Manage_Detail_Spell_AreaAttack");
            installer.spellDetailViewFoodPrefab = DetailPrefab<SpellDetailView_Food>("Manage_Detail_Spell_Food");
            installer.spellDetailViewHealPrefab = DetailPrefab<SpellDetailView_Heal>("Manage_Detail_Spell_Heal");
            installer.spellDetailViewPickPrefab = DetailPrefab<SpellDetailView_Pick>("Manage_Detail_Spell_Pick");
            installer.spellDetailViewRagePrefab = DetailPrefab<SpellDetailView_Rage>("Manage_Detail_Spell_Rage");
        }

        /// <summary>A detail view prefab: its raycaster, header and info texts, a level bar, close and level buttons
        /// (image, hover, cost label) and a row for each of the view's serialized field rows.</summary>
        public static T DetailPrefab<T>(string name) where T : AbstractDetailView
        {
            // Each call makes its own prefab, so the eight detail views share no child objects.
            var prefab = EngineHost.CreatePrefab(name);
            var view = prefab.AddComponent<T>();
            EngineTestAccess.Set(view, "infoText", MenuScene.Child<TextMeshPro>(prefab, "InfoText"));
            EngineTestAccess.Set(view, "headerText", MenuScene.Child<TextMeshPro>(prefab, "HeaderText"));
            // The level bar's unit prefab carries a RectTransform, a SegmentableUnit and a Slider
            // on one object. The LevelBar component is added to the bar's own object.
            var bar = MenuScene.Child<Assets.Game.UI.SegmentableBar>(prefab, "LevelBar");
            bar.unitBarPrefab = EngineHost.CreatePrefab("SegmentableUnit_Level");
            bar.unitBarPrefab.AddComponent<RectTransform>();
            bar.unitBarPrefab.AddComponent<Assets.Game.UI.SegmentableUnit>(); // its slider left unassigned: found on the unit
            bar.unitBarPrefab.AddComponent<Slider>();
            EngineTestAccess.Set(view, "levelBar", bar.gameObject.AddComponent<LevelBar>());
            prefab.AddComponent<GraphicRaycaster>();
            view.closeButton = MenuScene.Child<Button>(prefab, "CloseButton");
            view.closeButton.gameObject.AddComponent<HoverableButton>();
            // The level up and level down buttons are built alike by LevelButton.
            view.levelUpButton = LevelButton(prefab, "LevelUpButton");
            view.levelDownButton = LevelButton(prefab, "LevelDownButton");
            // Walks from T up through its base classes, stopping before AbstractDetailView, and
            // reads only the non-public instance fields each class declares itself. Each such
            // field whose type derives from AbstractFieldRow gets a row named after the field.
            // Public row fields are not filled, and when T is AbstractDetailView itself the loop
            // does not run.
            for (var t = typeof(T); t != typeof(AbstractDetailView); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if (typeof(AbstractFieldRow).IsAssignableFrom(f.FieldType)) f.SetValue(view, Row(prefab, f.FieldType, f.Name));
            return view;
        }

        /// <summary>
        /// Builds a Button with an Image, a HoverableButton and a TextMeshPro child named "Text".
        /// </summary>
        static Button LevelButton(GameObject parent, string name)
        {
            var button = MenuScene.Child<Button>(parent, name);
            button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<HoverableButton>();
            MenuScene.Child<TextMeshPro>(button.gameObject, "Text");
            return button;
        }

        /// <summary>A field row laid out as AbstractFieldRow.AutoConnect finds it, plus its own text fields.</summary>
        static Component Row(GameObject parent, System.Type type, string name)
        {
            // The row object is named after the view's field and is parented to the prefab before
            // its component is added.
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            var row = go.AddComponent(type);
            // Icon, Desc and a ValuePanel holding the current and upgrade value bar images make up
            // the fixed part of every row.
            MenuScene.Child<Image>(go, "Icon");
            MenuScene.Child<TextMeshPro>(go, "Desc");
            var panel = MenuScene.Child<RectTransform>(go, "ValuePanel").gameObject;
            MenuScene.Child<Image>(panel, "CurrentValueBar");
            MenuScene.Child<Image>(panel, "UpgradeValueBar");
            // GetFields() with no flags returns public fields only, and only fields declared
            // exactly as TMP_Text match, so a field typed TextMeshPro is skipped. descText is left
            // out, so it gets no child of its own here.
            foreach (var f in type.GetFields())
                if (f.FieldType == typeof(TMP_Text) && f.Name != "descText") f.SetValue(row, MenuScene.Child<TextMeshPro>(go, f.Name));
            return row;
        }

        /// <summary>The view under the menu root (inactive until MenuManager enters it), its displays and piece groups.</summary>
        public static ManageMenuView View(GameObject menu)
        {
            // CurrentMoney and CurrentGear are stored as the GameObjects of TextMeshPro children,
            // not as the text components.
            var view = MenuScene.Child<ManageMenuView>(menu, "Manage");
            var go = view.gameObject;
            view.CurrentMoney = MenuScene.Child<TextMeshPro>(go, "CurrentMoney").gameObject;
            view.CurrentGear = MenuScene.Child<TextMeshPro>(go, "CurrentGear").gameObject;
            view.backButton = MenuScene.Child<HoverableButton>(go, "BackButtonModel");
            // One group per category, each filled from the matching EntityTypeExtensions list.
            view.towerPieceGroup = Group(go, EntityCategory.Tower, EntityTypeExtensions.PlayerTowerUnitTypes);
            view.troopPieceGroup = Group(go, EntityCategory.Troop, EntityTypeExtensions.PlayerTroopUnitTypes);
            view.spellPieceGroup = Group(go, EntityCategory.Spell, EntityTypeExtensions.SpellUnitTypes);
            return view;
        }

        static PieceGroup Group(GameObject parent, EntityCategory category, EntityType[] types)
        {
            // The group child is named from the category, so Tower gives "TowerPieces". Its
            // prefabs array has one piece per entity type, in the list's order.
            var group = MenuScene.Child<PieceGroup>(parent, category + "Pieces");
            group.category = category;
            group.prefabs = System.Array.ConvertAll(types, Piece);
            return group;
        }

        static ManagePiece Piece(EntityType type)
        {
            // Each piece prefab is named "Piece_" followed by the entity type. It gets a
            // HoverableButton, a box collider, an empty PinchedPos child and a ManagePiece set to
            // that type.
            var prefab = EngineHost.CreatePrefab("Piece_" + type);
            prefab.layer = LayerMask.NameToLayer("UI"); // the pointer finds it there
            prefab.AddComponent<HoverableButton>();
            prefab.AddComponent<BoxCollider>().size = Vector3.one * 0.25f; // within its slot (the groups space them 0.3 apart)
            MenuScene.Child<Transform>(prefab, "PinchedPos");
            // ManagePiece is added only after the collider and the PinchedPos child exist on the
            // prefab.
            var piece = prefab.AddComponent<ManagePiece>();
            piece.entityType = type;
            return piece;
        }

        /// <summary>ManagePieceGroupInstaller with every group's piece prefabs, on the (inactive) scene.</summary>
        public static ManagePieceGroupInstaller PieceInstaller(GameObject scene)
        {
            // The installer is added to the scene object itself. Its prefabs are every group's
            // pieces joined in the order GetComponentsInChildren finds the groups, inactive ones
            // included, so calling it before any group exists gives an empty array.
            var installer = scene.AddComponent<ManagePieceGroupInstaller>();
            var list = new System.Collections.Generic.List<ManagePiece>();
            foreach (var group in scene.GetComponentsInChildren<PieceGroup>(true)) list.AddRange(group.prefabs);
            installer.prefabs = list.ToArray();
            return installer;
        }
    }
}
