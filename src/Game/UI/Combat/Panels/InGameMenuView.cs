/*
 * Runs the in-game pause menu. BeginEnter shows the panel, turns off every crane floor, starts the
 * crane rotating forward and pauses the game, and BeginExit undoes those steps in reverse order.
 * Each of the three buttons hides the panel and resumes the pauser through OnAnyButtonClicked.
 * Retry and main menu first record the run as given up, by saving the result and sending a loss
 * event, and then ask SceneReplacer for a scene change. Resume, and the back and pause buttons,
 * hand control back to the playing state. The header text is localized again on every language
 * change.
 */
using Assets.QuaneRio.Heartbeat;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.Utils;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Sounds;
using Assets.Game.Stages;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Scenes;
using Assets.Game.Util;
using System.Collections;
using Assets.Game.Decks;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Game.UI.Combat.Panels
{
    public class InGameMenuView : Assets.Game.UI.Combat.Panels.InGameView
    {
        public Button resumeButton;
        public Text headerText;
        public Button retryButton;
        public Button goToMainMenuButton;
        QuaneRio.M17N.MultiLanguageText multiLangText_paused;

        [Inject]
        public void Construct()
        {
        }

        void Awake()
        {
            if (resumeButton != null)
            {
                // Each listener passes its own button's transform so the OK sound is played at
                // that button's position.
                resumeButton.onClick.AddListener(() => OnResumeClicked(resumeButton.transform));
            }
            if (retryButton != null)
            {
                retryButton.onClick.AddListener(() => OnRetryClicked(retryButton.transform));
            }

            if (goToMainMenuButton != null)
            {
                goToMainMenuButton.onClick.AddListener(() => OnGoToMainMenuClicked(goToMainMenuButton.transform));
            }
            // Localizes the header once straight away, because the event below only fires on later
            // language changes.
            OnLanguageChanged(LanguageSelector.Current);
            LanguageSelector.OnLanguageChanged += OnLanguageChanged;
        }

        void OnDestroy()
        {
            // Unsubscribes from the static event so it does not keep calling into a destroyed
            // panel.
            LanguageSelector.OnLanguageChanged -= OnLanguageChanged;
        }

        void OnLanguageChanged(LanguageType lang)
        {
            // Creates the text binding on the first call and stores it in the field through ref,
            // so later calls reuse it and only Refresh.
            MultiLanguageText.GetOrCreate(headerText, "ingame_paused", ref multiLangText_paused);
            multiLangText_paused.Refresh();
        }

        /// <summary>
        /// Writes the current run's result to the database, then reports the stage as lost. Retry
        /// and main menu both call this before leaving the scene.
        /// </summary>
        void GiveUp()
        {
            var model = WorldModel.Instance;
            var result = model.Result;
            result.ApplyDatabase();
            SendStageCancelProgressEvent();
        }

        void SendStageCancelProgressEvent()
        {
            var launch = LaunchableStageRegistry.Current;
            var skey = launch.StageKey;

            var model = WorldModel.Instance;
            var timer = model.RunningTimer;
            // Elapsed time is cut to a whole number; for example 12.9 becomes 12.
            int elapsed = (int) timer.Elapsed;

            AnalyticsHelper.SendEvent_StageLose(skey, elapsed);
        }

        void OnGoToMainMenuClicked(Transform tr)
        {
            SFXServiceLocator.GetService().Play_OkButton(tr.position);
            // The result must be saved and the loss reported before the scene transition starts.
            GiveUp();
            // Hides the panel and resumes the pauser, so the game is not left paused when the next
            // scene loads.
            OnAnyButtonClicked(tr);

            var replacer = SceneReplacer.Instance;
            var facade = replacer.CreateFacade();
            facade.TransitMainMenu(MenuStateType.Root);
        }

        void OnResumeClicked(Transform tr)
        {
            OnAnyButtonClicked(tr);

            var mainController = MainController.Instance;
            var playing = mainController.CurrentState as MainState_Playing;
            if (playing != null)
            {
                // The back handling is only forwarded while the main controller is in the playing
                // state; in any other state the panel just hides and the game resumes.
                playing.OnBackButtonPressed();
            }
        }

        void OnRetryClicked(Transform tr)
        {
            SFXServiceLocator.GetService().Play_OkButton(tr.position);

            GiveUp();

            OnAnyButtonClicked(tr);

            var replacer = SceneReplacer.Instance;
            var facade = replacer.CreateFacade();
            facade.TransitCombatRetry();
        }

        public override bool OnBackButtonPressed()
        {
            // Back and pause both close the menu, just like the resume button.
            dLog("menu BACK");
            return InvokeResume();
        }
        public override bool OnPauseButtonPressed()
        {
            dLog("menu PAUSE");
            return InvokeResume();
        }

        public override bool PauseReceivable
        {
            get { return true; }
        }

        /// <summary>
        /// Unlike in Awake, resumeButton is used here without a null check, so it must be assigned.
        /// The method always reports the input as handled.
        /// </summary>
        bool InvokeResume()
        {
            var tr = this.resumeButton.transform;
            OnResumeClicked(tr);
            return true;
        }

        void OnAnyButtonClicked(Transform tr)
        {
            // Deactivating the panel also stops this view from receiving further button presses.
            this.gameObject.SetActive(false);

            var pauser = GamePauser.Instance;
            pauser.Resume();
        }

        public override void Initialize(CombatUIManager mgr)
        {
        }

        /// <summary>
        /// Runs in a single step: it shows the panel, turns off crane floors, starts the crane
        /// rotation and pauses the game (if a pauser exists), then ends.
        /// </summary>
        public override IEnumerator BeginEnter(CombatUIManager mgr)
        {
            this.gameObject.SetActive(true);

            Assets.Game.UI.Cursors.CraneFloor.SetAllFloorEnable(false);
            var crane = CraneDevice.Instance;
            crane.StartRotation(CraneDevice.DirectionType.Forward);

            var pauser = QuaneRio.Heartbeat.GamePauser.Instance;
            if (pauser != null)
            {
                pauser.Pause();
            }
            yield break;
        }

        /// <summary>
        /// Restores the crane floors and resumes before hiding the panel; the crane rotation
        /// started in BeginEnter is not touched here.
        /// </summary>
        public override IEnumerator BeginExit(CombatUIManager mgr)
        {
            Assets.Game.UI.Cursors.CraneFloor.SetAllFloorEnable(true);

            var pauser = QuaneRio.Heartbeat.GamePauser.Instance;
            if (pauser != null)
            {
                pauser.Resume();
            }

            this.gameObject.SetActive(false);

            yield break;
        }
    }
}
