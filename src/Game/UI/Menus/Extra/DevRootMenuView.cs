/*
 * Root of the developer menus. Zenject injects the five sub-views, which are stored in a fixed
 * array and hidden. Initialize binds each root button to push its view as a modal on the UI
 * manager, then initializes every sub-view with the same manager. Construct must run before
 * Initialize, because Initialize iterates the array that Construct builds.
 */
using Assets.QuaneRio.UI;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Menus.Extra
{
    /// <summary>
    /// Splits the inspector fields into a button group for names starting with btn_ and a view
    /// group for names starting with view_.
    /// </summary>
    [DefineCategory("Debug Button", Weight = 2.6f, Pattern = "^btn_")]
    [DefineCategory("Debug View", Weight = 2.6f, Pattern = "^view_")]
    class DevRootMenuView : AbstractDevMenuView
    {
        public Button btn_crashlytics;
        public Button btn_testStageSelect;
        public Button btn_vrconfig;
        public Button btn_cheat;
        public Button btn_tutorial;

        public AbstractDevMenuView view_cheat;
        public AbstractDevMenuView view_stageSelect;
        public AbstractDevMenuView view_crashlytics;
        public AbstractDevMenuView view_vr;
        public AbstractDevMenuView view_tutorial;
        private AbstractDevMenuView[] views;


        /// <summary>
        /// Injected views overwrite any view_ fields assigned in the inspector, and each view
        /// starts hidden so it shows only when pushed.
        /// </summary>
        [Inject]
        public void Construct(
            CheatMenuView cheatMenuView,
            CrashlyticsMenuView crashlyticsMenuView,
            VRConfigMenuView vrconfigMenuView,
            TestStageSelectView testStageSelectView,
            TutorialMenuView tutorialMenuView)
        {
            this.view_cheat = cheatMenuView;
            this.view_vr = vrconfigMenuView;
            this.view_stageSelect = testStageSelectView;
            this.view_crashlytics = crashlyticsMenuView;
            this.view_tutorial = tutorialMenuView;

            this.views = new[]
            {
                this.view_cheat,
                this.view_stageSelect,
                this.view_crashlytics,
                this.view_vr,
                this.view_tutorial,
            };

            foreach (var view in this.views)
            {
                view.gameObject.SetActive(false);
            }
        }

        public override void Initialize(UIManager uimgr)
        {
            base.Initialize(uimgr);

            // The buttons are not null-checked, so all five must be assigned.
            btn_crashlytics.onClick.AddListener(() =>
            {
                uimgr.PushModal(view_crashlytics);
            });

            btn_testStageSelect.onClick.AddListener(() =>
            {
                uimgr.PushModal(view_stageSelect);
            });

            btn_vrconfig.onClick.AddListener(() =>
            {
                uimgr.PushModal(view_vr);
            });

            btn_cheat.onClick.AddListener(() =>
            {
                uimgr.PushModal(view_cheat);
            });

            btn_tutorial.onClick.AddListener(() =>
            {
                uimgr.PushModal(view_tutorial);
            });

            // Sub-views are initialized from here so that each one receives the root's UI manager.
            foreach (var view in this.views)
            {
                view.Initialize(uimgr);
            }
        }
    }
}
