/*
 * Tests main-menu panels that each test builds by hand inside the engine test host. Credit text is
 * parsed into rows laid out downward, and the option view's language popup switches language, text
 * offsets and the saved option. In a development build the cheat menu changes money, shows popups
 * and unlocks every world stage. Its dummy data is written to the save folder and read back, and
 * stage select shows stages from the saved play history.
 */
using System.IO;
using System.Linq;
using Assets.Game.Core;
using Assets.Game.Options;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Menus;
using Assets.Game.Util;
using Assets.Game.UI.Menus.Credits;
using Assets.Game.UI.Menus.Extra;
using Assets.Game.UI.Menus.Option;
using Assets.Game.UI.Menus.Root;
using Assets.Game.UI.Menus.StageSelect;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The option, credit and cheat panels of the main menu.</summary>
    public class MenuTests : EngineTest
    {
        /// <summary>
        /// The debug config and the menu's direct access state are static and outlive a test.
        /// Resetting them here keeps one test's settings from reaching the next.
        /// </summary>
        public override void Dispose()
        {
            DebugConfig.Instance = null;
            MenuManager.DirectAccessState = MenuManager.DefaultDirectAccessState;
            base.Dispose();
        }

        [Fact]
        public void CreditsBuildOneRowPerKnownLineAndSkipUnknownOnes()
        {
            // The view is created inactive so its settings and credit text are in place before it
            // wakes on activation.
            var go = new GameObject("CreditMenuView");
            go.SetActive(false);
            var view = go.AddComponent<CreditMenuView>();
            var title = EngineHost.CreatePrefab("Title");
            MenuScene.Child<TextMeshPro>(title, "Label");
            var name = EngineHost.CreatePrefab("Name");
            MenuScene.Child<TextMeshPro>(name, "Label");
            var logo = EngineHost.CreatePrefab("logo");
            var settings = new CreditSettings { titlePrefab = title, namePrefab = name, imagePrefabs = new[] { logo } };
            SetSerialized(view, "settings", settings);
            // The text holds a comment line, a title with extra spaces, a blank line, a newline
            // row, an existing and a missing image, and an unknown keyword. Only the title, name
            // and found-image rows become children.
            SetSerialized(view, "creditText", new TextAsset(
                "# credits\ntitle  Programming\nname Kim\n\nnewline\nimage logo\nwobble nothing\nimage missing\nname Lee\n"));
            go.SetActive(true);

            view.Initialize(null, null, new SubPanelGroup<RootMenuButtonType>(), RootMenuButtonType.Credit);

            var labels = go.GetComponentsInChildren<TextMeshPro>(true).Select(t => t.text).ToArray();
            Assert.Equal(new[] { "Programming", "Kim", "Lee" }, labels);
            Assert.Equal(4, go.transform.childCount); // title, name, logo, name; the missing image builds nothing
            // rows are laid out downwards by their heights: title, name, newline gap, image, then the last name
            float y = settings.titleHeight + settings.nameHeight + settings.newLineHeight + settings.imageHeight;
            // The blank line, the unknown keyword and the missing image add no height, so the last
            // name sits exactly at minus the four summed heights.
            Assert.Equal(-y, go.transform.GetChild(3).localPosition.y, 4);
        }

        [Fact]
        public void ChoosingALanguageSwitchesTextsAndOffsetsAndIsRemembered()
        {
            InstallDataSheets();
            MenuScene.Shared();
            var label = new GameObject("Label").AddComponent<TextMeshPro>();
            MultiLanguageText text = null;
            // The label is bound to a localized key, and the handler refreshes it on each language
            // change so its text can be checked after the switch.
            MultiLanguageText.GetOrCreate(label, "name_rascal", FontAssetType.EntityName, ref text);
            LanguageSelector.OnLanguageChanged += lang => text.Refresh();

            var go = new GameObject("OptionMenuView");
            // Built inactive so every serialized reference, including the reset and language
            // popups, is set before the view wakes.
            go.SetActive(false);
            var option = go.AddComponent<OptionMenuView>();
            option.languageButton = MenuScene.Child<Button>(go, "LanguageButton");
            var flag = option.languageButton.gameObject.AddComponent<Image>();
            option.titleText = MenuScene.Child<TextMeshPro>(go, "Title");
            option.flagSprites = new OptionMenuView.FlagSprites { english = new Sprite(), korean = new Sprite() };
            SetSerialized(option, "_brightnessModifier", go.AddComponent<BrightnessModifier>());
            var reset = MenuScene.Child<ResetPopupView>(go, "ResetPopup");
            SetSerialized(reset, "backbutton", MenuScene.Child<Button>(reset.gameObject, "Back"));
            SetSerialized(reset, "resetbutton", MenuScene.Child<Button>(reset.gameObject, "Reset"));
            SetSerialized(option, "resetPopup", reset);
            var popup = MenuScene.Child<LanguagePopupView>(go, "LanguagePopup");
            popup.backbutton = MenuScene.Child<Button>(popup.gameObject, "Back");
            popup.languageButton_english = MenuScene.Child<Button>(popup.gameObject, "Button_English");
            popup.languageButton_korean = MenuScene.Child<Button>(popup.gameObject, "Button_Korean");
            SetSerialized(option, "languagePopup", popup);
            go.SetActive(true);
            // Starting in English, the language button shows the English flag.
            option.Initialize(UIManager.Instance, null, new SubPanelGroup<RootMenuButtonType>(), RootMenuButtonType.Option);
            Assert.Same(option.flagSprites.english, flag.sprite);

            // The language button opens the popup as a modal, and the count is read after a frame.
            option.languageButton.onClick.Invoke();
            EngineHost.Frame();
            Assert.Equal(1, UIManager.Instance.ModalCount);
            Assert.True(popup.gameObject.activeSelf);

            // Choosing Korean makes several changes at once. It sets the current language and
            // selects the offset config indexed by that language, and the label refresh runs. The
            // flag is swapped, the popup closes and its modal is released, and the choice is
            // stored in the option model as a custom language.
            popup.languageButton_korean.onClick.Invoke();

            Assert.Equal(LanguageType.Korean, LanguageSelector.Current);
            Assert.Same(LocalizationOffsetSettings.configList[(int)LanguageType.Korean], LocalizationOffsetSettings.CurrentConfig);
            Assert.Equal("래스컬", label.text);
            Assert.Same(option.flagSprites.korean, flag.sprite);
            Assert.Equal(0, UIManager.Instance.ModalCount);
            Assert.False(popup.gameObject.activeSelf);
            // Switching language leaves the brightness at its default.
            Assert.Equal(1f, option.BrightnessModifier.Brightness);
            var model = OptionDatabase.Instance.Model;
            Assert.True(model.CustomLanguageAssigned);
            Assert.Equal(LanguageType.Korean, model.ActiveLanguage);
        }

        /// <summary>In a development build with the debug config on, the root menu's dev button opens the developer
        /// menu, whose cheat view changes money (never below zero, each change reported in a popup) and unlocks every
        /// stage.</summary>
        [Fact]
        public void DevButtonOfADevelopmentBuildOpensTheCheatMenuThatChangesMoneyAndUnlocksEveryStage()
        {
            InstallDataSheets();
            // Both the engine's debug build flag and DebugConfig.isDebug are on, and under them
            // the dev button is shown.
            Debug.isDebugBuild = true;
            DebugConfig.Instance = new DebugConfig { isDebug = true };
            Assets.Game.Tutorials.TutorialConfig.Instance = new Assets.Game.Tutorials.TutorialConfig();
            var ui = MenuScene.Shared();
            MenuManager.DirectAccessState = MenuStateType.Root;
            var s = MenuFlowScene.Build();
            EngineHost.Run(10);
            Assert.True(EngineHost.RunUntil(() => s.StageSelect.PanelGroup.SelectedType == RootMenuButtonType.PlayGame, 600));
            Assert.True(s.DevButton.gameObject.activeSelf);

            s.DevButton.onClick();
            var dev = Assert.IsType<DevRootMenuView>(s.Manager.dev);
            Assert.True(dev.gameObject.activeSelf);
            dev.btn_cheat.onClick.Invoke();
            var cheat = Assert.IsType<CheatMenuView>(dev.view_cheat);
            Assert.True(cheat.gameObject.activeSelf);
            var money = PlayerPersistentDatabase.Instance.Model.MoneyView;
            Assert.Equal(0, money.Money); // a new player

            // Plus adds 10000, and the button's label reports the change and the new total.
            cheat.moneyPlusButton.onClick.Invoke();
            Assert.Equal(10000, money.Money);
            Assert.Equal("M+10000 (now:10000)", cheat.moneyPlusButton.GetComponentInChildren<Text>(true).text); // under the popup
            // Spending 2500 leaves 7500, so the minus press would go negative; the money stops at
            // zero instead.
            money.Use(2500);
            cheat.moneyMinusButton.onClick.Invoke();
            Assert.Equal(0, money.Money); // never below zero
            Assert.Equal(4, ui.ModalCount); // the two menus, and a popup for each change

            cheat.unlockAllStageButton.onClick.Invoke();
            var history = HistoryDatabase.Instance.Model;
            // After the unlock, every world stage key is cleared and unlocked, and the last
            // cleared key is the final one.
            foreach (var key in StageKeyList.WorldStage.Keys)
            {
                Assert.True(history.Get(key).IsCleared);
                Assert.True(UnlockInfo.Create(key).Value);
            }
            Assert.Equal(StageKeyList.WorldStage.Keys.Last(), history.LastClearedWorldStageKey);

            // once open, the back button dismisses the topmost popup
            EngineHost.Step(2f);
            // Once open, the popups from the cheat presses are all present; a single back press
            // removes one of them.
            Assert.Equal(3, Object.FindObjectsOfType<ModalPopup>().Length);
            PressBack();
            EngineHost.Step(2f);
            Assert.Equal(2, Object.FindObjectsOfType<ModalPopup>().Length);
            Assert.Equal(4, ui.ModalCount);
            Assert.Empty(EngineHost.LoggedExceptions);
        }

        /// <summary>Presses and releases the headset's back button ("Cancel").</summary>
        static void PressBack()
        {
            // Cancel is held for one frame and released for the next, so the input sees a full
            // press and release.
            EngineHost.PressedButtons.Add("Cancel");
            EngineHost.Frame();
            EngineHost.PressedButtons.Remove("Cancel");
            EngineHost.Frame();
        }

        [Fact]
        public void CheatMenuDummyDataIsSavedToDisk()
        {
            InstallDataSheets();
            var ui = MenuScene.Shared();
            MenuScene.LoadDatabases(); // as the menu scene's initializer does
            var go = new GameObject("CheatMenuView");
            go.SetActive(false);
            var cheat = go.AddComponent<CheatMenuView>();
            cheat.moneyPlusButton = MenuScene.LabelledButton(go, "Plus");
            cheat.moneyMinusButton = MenuScene.LabelledButton(go, "Minus");
            cheat.dummyDataButton = MenuScene.LabelledButton(go, "Dummy");
            // The dummy data sets money to 3455 and the tower to level 2. It adds one cleared
            // stage without its second star and lists Fireball as the only spell.
            SetSerialized(cheat, "settings_dummyData", new CheatMenuView.DummyDataSettings
            {
                money = 3455, towerLevel = 2,
                clearedStages = new[] { new CheatMenuView.DummyDataSettings.StarInfo { star2 = false } },
                spells = new[] { NameEntityTypeTable.Instance.Spell_Fireball },
            });
            go.SetActive(true);
            cheat.Initialize(ui);

            cheat.dummyDataButton.onClick.Invoke();

            // what a fresh start reads back from the save folder
            MenuScene.LoadDatabases();
            var player = PlayerPersistentDatabase.Instance.Model;
            Assert.Equal(3455, player.Money);
            Assert.Equal(2, player.Tower.Level);
            // Fireball, which is listed, is at level 1, while Heal, which is not, stays at 0.
            Assert.Equal(1, player.GetCardStatus(NameEntityTypeTable.Instance.Spell_Fireball).Level);
            Assert.Equal(0, player.GetCardStatus(NameEntityTypeTable.Instance.Spell_Heal).Level);
            var first = HistoryDatabase.Instance.Model.Get(StageKeyList.WorldStage.Keys.First());
            Assert.True(first.IsCleared);
            Assert.False(first.Star2_Condition);
            Assert.True(Assets.Game.Tutorials.TutorialDatabase.Instance.Model.IsPhaseComplete(Assets.Game.Tutorials.PhaseKeys.ManageSpell));
            Assert.True(File.Exists(Path.Combine(SaveFolder, "PlayerPersistentModel.xml")));
        }
    
        [Fact]
        public void StageSelectShowsTheShippedStagesWithTheirPlayHistory()
        {
            InstallDataSheets();
            MenuScene.Shared();
            HistoryDatabase.Instance.Load();
            var history = HistoryDatabase.Instance.Model;
            // World 1, stage 1 is cleared once with stars one and three won. It is saved so the
            // panel's history facade reads it back as an earlier session.
            var first = StageKey.FromWorldStageNum(1, 1);
            history.IncreaseClearCount(first);
            history.UpdateStarCount(first, true, false, true);
            HistoryDatabase.Instance.Save(); // an earlier session's play; the history facade loads it again

            var panel = StageSelectScene.Build();
            EngineHost.Run(30);
            // The parent container is cleared after the build so later tests start without it.
            Zenject.SceneContext.ParentContainer = null;

            Assert.Empty(EngineHost.LoggedExceptions);
            // The first page of the normal view list holds world 1's stage buttons.
            var page = GetSerialized<ViewList>(panel, "normalViewList").Nodes[0];
            var shown = page.GetComponentsInChildren<AbstractStageButton>(true).Where(b => b.gameObject.activeSelf).ToArray(); // the page itself waits hidden
            // The first stage is cleared and shows its name and the won stars as active gears. The
            // second is open because it follows a cleared stage, and the third is locked.
            Assert.Equal(new[] { "Normal_0101", "Normal_0102", "Normal_0103" }, shown.Select(b => b.Key.StageName).ToArray());
            Assert.IsType<NormalStageButton>(shown[0]); // cleared before: open, with the stars won
            Assert.Equal("1", GetSerialized<Text>(shown[0], "nameText").text);
            Assert.Equal(new[] { true, false, true }, GetSerialized<Image[]>(shown[0], "gears").Select(g => g.gameObject.activeSelf).ToArray());
            Assert.IsType<NormalStageButton>(shown[1]); // the next one is open
            Assert.IsType<NormalStageLockButton>(shown[2]); // and the one after it locked
            Assert.Equal(2, GetSerialized<ViewList>(panel, "normalViewList").Nodes.Length); // world 1 + "coming soon"
        }
    }
}
