/*
 * Runs the root menu: Initialize gathers the root buttons into an array indexed by their button
 * type, registers the stage-select, option and credit panels in a SubPanelGroup keyed the same
 * way, and hides the Manage and Option buttons while their feature locks hold for the last cleared
 * stage. BeginEnter reveals the buttons one at a time with a sound and then opens the PlayGame
 * panel. A click starts one transit coroutine that hides the selected panel and shows the new one,
 * or leaves for the Manage state; buttonInteractable drops further clicks until it ends.
 * Initialize must run before BeginEnter or any click, since it fills buttons and panelGroup.
 */
namespace Assets.Game.UI.Menus.Root
{
    using System.Collections;
    using System.Collections.Generic;
    using Assets.Game.Installers.Sounds;
    using Assets.Game.Players;
    using Assets.Game.Sounds;
    using Assets.Game.Stages;
    using Assets.Game.Tutorials;
    using Assets.Game.UI.Menus.Credits;
    using Assets.Game.UI.Menus.Option;
    using Assets.Game.UI.Popups;
    using Assets.Game.UI.Scenes;
    using Assets.Game.UI.Menus.StageSelect;
    using Assets.Game.Util;
    using Assets.QuaneRio;
    using Assets.QuaneRio.UI;
    using Assets.QuaneRio.UI.Buttons;
    using Assets.QuaneRio.Utils;
    using UnityEngine;
    using Vexe.Runtime.Types;
    using Zenject;

    /// <summary>
    /// Groups every field whose name matches ^debug_btn_ under a Debug Button inspector category.
    /// </summary>
    [DefineCategory("Debug Button", 2.6f, Pattern = @"^debug_btn_")]
    public class RootMenuView : AbstractMenuView
    {
        //----------------------------------
        // buttons

        [Header("Buttons")]
        [SerializeField] private RootMenuButton manageButton;
        [SerializeField] private RootMenuButton playGameButton;
        [SerializeField] private RootMenuButton optionButton;
        /// <summary>
        /// Optional: every use of creditButton checks for null, so the menu also works with only
        /// the other three buttons.
        /// </summary>
        [SerializeField] private RootMenuButton creditButton;
        /// <summary>
        /// Slot i holds the button whose ButtonType casts to i; slots that no button claims stay
        /// null, which is why each loop over this array skips nulls.
        /// </summary>
        private RootMenuButton[] buttons;
        /// <summary>
        /// Panels are stored by their MenuType cast to int but fetched with RootMenuButtonType
        /// values, so each panel's MenuType must share the number of its button type.
        /// </summary>
        private SubPanelGroup<RootMenuButtonType> panelGroup;

        // panels
        [SerializeField] private StageSelectMenuView stageSelectPanel;
        [SerializeField] private OptionMenuView optionPanel;
        [SerializeField] private CreditMenuView creditPanel;

        //----------------------------------
        // SE
        private AudioClip rootButtonApearClip;

        //----------------------------------
        // Debug/Test
        [Header("For Debug/Test")]
        [SerializeField]
        HoverableButton debug_btn_popupDummy;

        [SerializeField]
        HoverableButton debug_btn_popupManage;

        [SerializeField]
        HoverableButton debug_btn_dev;

        /// <summary>
        /// One cached 0.1 s wait, reused as the gap between button reveals in BeginEnter.
        /// </summary>
        private readonly WaitForSeconds animInterval = new WaitForSeconds(0.1f);

        /// <summary>
        /// Cleared while a transit coroutine runs; OnButtonClicked returns early while it is false.
        /// </summary>
        private bool buttonInteractable = true;

        public Transform ManageButtonTransform { get { return manageButton.transform; } }
        public Transform PlayGameButtonTransform { get { return playGameButton.transform; } }
        public Transform OptionButtonTransform { get { return optionButton.transform; } }

        /// <summary>
        /// Valid only after Initialize; returns null for a type whose button is not assigned.
        /// </summary>
        public RootMenuButton GetButton(RootMenuButtonType type)
        {
            return buttons[(int)type];
        }

        [Inject]
        public void Construct(SoundEffectAssets ses, UIClipAssets clips)
        {
            // Only this UI clip is kept; BeginEnter plays it once per revealed button.
            this.rootButtonApearClip = clips.main_initiate;
        }

        public override bool OnBackButtonPressed()
        {
            // Back leaves the root menu by popping the current menu state, and always reports
            // true.
            MenuMgr.PopCurrentState();
            return true;
        }

        public override void Initialize(UIManager uimgr, MenuManager mgr)
        {
            base.Initialize(uimgr, mgr);

            // Gives the option panel a back-reference to this view.
            optionPanel.SetRootMenuView(this);

            creditPanel.gameObject.SetActive(false);

            // Sized by the enum's total count; a button whose ButtonType repeats another's
            // overwrites that slot here.
            buttons = new RootMenuButton[EnumExtensions<RootMenuButtonType>.TotalCount];
            buttons[(int)manageButton.ButtonType] = manageButton;
            buttons[(int)playGameButton.ButtonType] = playGameButton;
            buttons[(int)optionButton.ButtonType] = optionButton;
            if (creditButton != null) buttons[(int)creditButton.ButtonType] = creditButton;
            
            // Buttons that the feature locks hide later in this method are still initialized, and
            // they stay in the array.
            foreach (var button in buttons)
            {
                if (button == null) continue;
                button.Initialize(mgr, this);
            }

            this.panelGroup = new SubPanelGroup<RootMenuButtonType>();
            panelGroup.SetPanel((int)stageSelectPanel.MenuType, stageSelectPanel);
            panelGroup.SetPanel((int)optionPanel.MenuType, optionPanel);
            panelGroup.SetPanel((int)creditPanel.MenuType, creditPanel);
            panelGroup.Initialize(uimgr, mgr, panelGroup);

            // Debug buttons get click handlers only in a debug build with the debug config flag
            // set; in every other case they are deactivated.
            if (UnityEngine.Debug.isDebugBuild && DebugConfig.Instance.isDebug)
            {
                InitializeDebugButtons();
            }
            else
            {
                HideDebugButtons();
            }

            // feature lock and hide `Manage` button.
            var history = HistoryDatabase.Instance.Model;
            var lastcleared = history.LastClearedWorldStageKey;
            var _manageMenu = FeatureLockFactory.ForManageMenu();
            // Both locks are checked against the last cleared world-stage key; a locked button's
            // GameObject is deactivated, but the button stays in buttons, so later loops still
            // touch it.
            if (_manageMenu.IsLocked(lastcleared))
            {
                manageButton.gameObject.SetActive(false);
            }
            // feature lock and hide `Option` button.
            var _act = FeatureLockFactory.ForOption();
            if (_act.IsLocked(lastcleared))
            {
                optionButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reads the hide-animation length from the first non-null button only, so the value fits
        /// every button only if they all share that clip length. It scans the animator controller's
        /// clips for the first name ending in _Hide and returns that length in seconds, or 0 when
        /// there is no button or no such clip. StageListView waits this long after HideButtonAnims
        /// before it loads a stage.
        /// </summary>
        public float GetButtonHideAnimLength()
        {
            // choose first button and get `hide` animation length.
            RootMenuButton referenceButton = null;
            foreach (var button in this.buttons)
            {
                if (button == null) continue;
                referenceButton = button;
                break;
            }

            if (referenceButton == null) return 0;

            var animator = referenceButton.AnimatorBinder.Animator;
            var controller = animator.runtimeAnimatorController;
            for (int i = 0; i < controller.animationClips.Length; i++)
            {
                var clip = controller.animationClips[i];
                if (clip.name.EndsWith("_Hide"))
                {
                    return clip.length;
                }
            }

            return 0;
        }

        /// <summary>
        /// hide root menu buttons.
        /// </summary>
        public void HideButtonAnims()
        {
            foreach (var button in this.buttons)
            {
                if (button == null) continue;
                button.PlayHideAnim();
            }
        }

        /// <summary>
        /// show root menu buttons.
        /// </summary>
        public void ShowButtonAnims()
        {
            foreach (var button in this.buttons)
            {
                if (button == null) continue;
                button.PlayShowAnim();
            }
        }

        /// <summary>
        /// Registers the view, then hides every button's Canvas and disables its Button. It reveals
        /// playGame, manage, option and credit in that order, each with the appear sound and 0.1 s
        /// apart. The last wait sits outside the credit check, so the sequence always spends four
        /// intervals, about 0.4 s. It ends by waiting for the play button's animator transition and
        /// selecting PlayGame, whose transit re-enables the other buttons' Button components.
        /// </summary>
        public override IEnumerator BeginEnter(MenuManager mgr)
        {
            RegisterActiveObject(this.transform);
            ClearManualActiveObjectList();

            UIMgr.AddModaless(this, mgr.StackCount);

            // Resetting to None keeps the closing OnButtonClicked(PlayGame) from being dropped as
            // a repeat selection, and keeps the transit from hiding a panel.
            panelGroup.SelectedType = RootMenuButtonType.None;
            foreach (var button in buttons)
            {
                if (button == null) continue;
                button.ResetAnimatorParams();

                // Hidden and unclickable until the reveal steps below; they bring back only the
                // Canvas, and a transit coroutine re-enables the Button component.
                button.Canvas.enabled = false;
                button.Button.enabled = false;
            }

            // always play animation.

            // play
            SFXServiceLocator.GetService().PlayUI(rootButtonApearClip, playGameButton.transform.position);
            playGameButton.Canvas.enabled = true;
            playGameButton.PlayShowAnim();
            yield return animInterval;

            // manage
            SFXServiceLocator.GetService().PlayUI(rootButtonApearClip, manageButton.transform.position);
            manageButton.Canvas.enabled = true;
            manageButton.PlayShowAnim();
            yield return animInterval;

            // option
            SFXServiceLocator.GetService().PlayUI(rootButtonApearClip, optionButton.transform.position);
            optionButton.Canvas.enabled = true;
            optionButton.PlayShowAnim();
            yield return animInterval;

            // credit
            if (creditButton != null)
            {
                SFXServiceLocator.GetService().PlayUI(rootButtonApearClip, creditButton.transform.position);
                creditButton.Canvas.enabled = true;
                creditButton.PlayShowAnim();
            }
            yield return animInterval;

            yield return new WaitForAnimTransition(playGameButton.AnimatorBinder);
            // Does nothing if buttonInteractable is still false from a transit that is still
            // running.
            OnButtonClicked(RootMenuButtonType.PlayGame);
        }

        /// <summary>
        /// Ends at once: it only removes the modeless registration and clears the selection,
        /// without hiding any panel or button.
        /// </summary>
        public override IEnumerator BeginExit(MenuManager mgr)
        {
            // NOTE: Unregister my root object & all button canvas
            UIMgr.RemoveModaless(this);

            panelGroup.SelectedType = RootMenuButtonType.None;

            yield break;
        }

        /// <summary>
        /// Turns off only the Button components, so the buttons stay visible but stop taking
        /// clicks; StageListView calls this when a stage is picked.
        /// </summary>
        public void DisableButtons()
        {
            foreach (var button in buttons)
            {
                if (button == null) continue;
                Debug.Assert(button.Button != null);
                button.Button.enabled = false;
            }
        }

        public void OnButtonClicked(RootMenuButtonType buttonType)
        {
            // Clicks are dropped while a transit runs, and also when the type equals the group's
            // selected type.
            if (!buttonInteractable) return;

            if (buttonType == panelGroup.SelectedType)
            {
                // nothing to do...
                return;
            }

            switch (buttonType)
            {
                case RootMenuButtonType.Manage:
                    StartCoroutine(BeginTransitManage());
                    break;
                case RootMenuButtonType.Option:
                    StartCoroutine(BeginTransitOption());
                    break;
                case RootMenuButtonType.PlayGame:
                    StartCoroutine(BeginTransitPlayGame());
                    break;
                case RootMenuButtonType.Credit:
                    StartCoroutine(BeginTransitCredit());
                    break;
                default:
                    // None, or any type not listed above, lands here.
                    Debug.Assert(false, "do not reach");
                    break;
            }
        }

        /// <summary>
        /// If the menu is already in Manage, this exits before clearing buttonInteractable, so
        /// clicks stay enabled. Otherwise it hides all root buttons, starts hiding the open panel,
        /// waits for the manage button's animator transition, then changes state and re-enables
        /// clicks.
        /// </summary>
        private IEnumerator BeginTransitManage()
        {
            const MenuStateType nextstate = MenuStateType.Manage;
            if (MenuMgr.CurrentState == nextstate)
            {
                yield break;
            }
            buttonInteractable = false;

            this.HideButtonAnims();

            if (panelGroup.SelectedType != RootMenuButtonType.None)
            {
                var panel = panelGroup.GetPanel((int)panelGroup.SelectedType);
                // Started without waiting, so the panel hides while the manage animation plays.
                StartCoroutine(panel.BeginHide());
            }

            // Why not wait as `yield return manageButton.PlayButtonClick` ?
            // A. highlight animation has loop. so we can't use the method.
            yield return new WaitForAnimTransition(manageButton.AnimatorBinder);

            MenuMgr.TransitState(MenuStateType.Manage);
            buttonInteractable = true;
        }

        /// <summary>
        /// Disables only the play button's Button, so the shown panel's button cannot be clicked
        /// again, and enables the others. The old panel hides in parallel while this waits for the
        /// new panel's BeginShow before re-enabling clicks.
        /// </summary>
        private IEnumerator BeginTransitPlayGame()
        {
            buttonInteractable = false;

            optionButton.Button.enabled = true;

            playGameButton.Button.enabled = false;
            manageButton.Button.enabled = true;
            if (creditButton != null)
            {
                creditButton.Button.enabled = true;
            }

            if (panelGroup.SelectedType != RootMenuButtonType.None)
            {
                var panel = panelGroup.GetPanel((int)panelGroup.SelectedType);
                StartCoroutine(panel.BeginHide());
            }

            // Fetched by PlayGame's enum number, which must equal the stage-select panel's
            // MenuType.
            var panelToShow = panelGroup.GetPanel((int)RootMenuButtonType.PlayGame);
            yield return StartCoroutine(panelToShow.BeginShow());

            buttonInteractable = true;
        }

        /// <summary>
        /// Same sequence as BeginTransitPlayGame, with the option button disabled and the option
        /// panel shown.
        /// </summary>
        private IEnumerator BeginTransitOption()
        {
            buttonInteractable = false;

            optionButton.Button.enabled = false;

            playGameButton.Button.enabled = true;
            manageButton.Button.enabled = true;
            if (creditButton != null)
            {
                creditButton.Button.enabled = true;
            }

            if (panelGroup.SelectedType != RootMenuButtonType.None)
            {
                var panel = panelGroup.GetPanel((int)panelGroup.SelectedType);
                StartCoroutine(panel.BeginHide());
            }

            var panelToShow = panelGroup.GetPanel((int)RootMenuButtonType.Option);
            yield return StartCoroutine(panelToShow.BeginShow());

            buttonInteractable = true;
        }

        /// <summary>
        /// Same sequence, with the credit button disabled; the assert catches a credit panel
        /// missing from the group.
        /// </summary>
        private IEnumerator BeginTransitCredit()
        {
            buttonInteractable = false;

            optionButton.Button.enabled = true;

            playGameButton.Button.enabled = true;
            manageButton.Button.enabled = true;
            if (creditButton != null)
            {
                creditButton.Button.enabled = false;
            }

            if (panelGroup.SelectedType != RootMenuButtonType.None)
            {
                var panel = panelGroup.GetPanel((int)panelGroup.SelectedType);
                StartCoroutine(panel.BeginHide());
            }

            var panelToShow = panelGroup.GetPanel((int)RootMenuButtonType.Credit);
            Debug.Assert(panelToShow != null, "cannot credit panel");
            yield return StartCoroutine(panelToShow.BeginShow());

            buttonInteractable = true;
        }

        /// <summary>
        /// Deactivates only the debug buttons that are assigned; unassigned ones are skipped.
        /// </summary>
        private void HideDebugButtons()
        {
            var gameObjects = new List<GameObject>();

            if (debug_btn_popupDummy != null)
            {
                gameObjects.Add(debug_btn_popupDummy.gameObject);
            }
            if (debug_btn_popupManage != null)
            {
                gameObjects.Add(debug_btn_popupManage.gameObject);
            }
            if (debug_btn_dev != null)
            {
                gameObjects.Add(debug_btn_dev.gameObject);
            }

            for (int i = 0; i < gameObjects.Count; i++)
            {
                gameObjects[i].SetActive(false);
            }
        }

        /// <summary>
        /// Adds click handlers: two open modal test popups placed in front of the camera at the
        /// popup distance, and the third opens the dev menu.
        /// </summary>
        private void InitializeDebugButtons ()
        {
            if (debug_btn_popupDummy != null)
            {
                debug_btn_popupDummy.onClick += () =>
                {
                    var popup = UIMgr.SpawnModalPopup("Dummy", "TODO", PopupHandlerType.Dummy);
                    popup.SetPositionAtCameraForward(UIMgr.PopupCamDistance);
                    StartCoroutine(popup.BeginOpen ());
                };
            }

            if (debug_btn_popupManage != null)
            {
                debug_btn_popupManage.onClick += () =>
                {
                    var popup = UIMgr.SpawnModalPopup("Goto manage", "TODO", PopupHandlerType.MainMenu_GotoManage);
                    popup.SetPositionAtCameraForward(UIMgr.PopupCamDistance);
                    StartCoroutine(popup.BeginOpen ());
                };
            }

            if (debug_btn_dev != null)
            {
                debug_btn_dev.onClick += () =>
                {
                    this.MenuMgr.ShowDevMenu();
                };
            }
        }
    }
}
