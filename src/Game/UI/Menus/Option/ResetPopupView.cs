/*
 * Shows the confirmation popup for wiping saved progress. The back button, and the back key
 * through OnBackButtonPressed, plays a sound, pops the modal and hides the popup. The reset button
 * plays a sound and, unless isDev is set, resets the player, history and tutorial databases, then
 * transits to the first scene. The localized title is applied in Awake and again on each later
 * language change. OnExit returns the option view's brightness to full, so SetOptionMenuView must
 * be called beforehand, as OptionMenuView.Awake does.
 */
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.Utils;
using Assets.Game.Players;
using Assets.Game.Sounds;
using Assets.Game.Tutorials;
using Assets.Game.UI.Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Game.UI.Menus.Option
{
    class ResetPopupView : AbstractModalPanel
    {
        [SerializeField]
        UnityEngine.UI.Button backbutton;
        [SerializeField]
        UnityEngine.UI.Button resetbutton;

        /// <summary>
        /// When set, the reset button only logs and plays its sound without touching any data.
        /// </summary>
        [SerializeField]
        bool isDev = false;

        public TMP_Text titleText;

        MultiLanguageText multiLangText_title;

        OptionMenuView view;

        [Inject]
        public void Construct()
        {

        }

        void OnLanguageChanged(LanguageType lang)
        {
            MultiLanguageText.GetOrCreate(titleText, "menu_reset_data_confirm", FontAssetType.EntityName, ref multiLangText_title);
            var config = LocalizationOffsetSettings.CurrentConfig;

            multiLangText_title.fontSizeDelta = config.fontSizeDelta_common;
            multiLangText_title.textOffsetY = config.textOffsetY_title;
            multiLangText_title.Refresh();
        }

        void Awake()
        {
            // Outside debug builds the flag is forced off, so a release build always performs the
            // real reset.
            if(Debug.isDebugBuild == false && isDev == true)
            {
                UnityEngine.Debug.Log("This is not debug build, but debug flag is enabled, force disable it.");
                this.isDev = false;
            }

            OnLanguageChanged(LanguageSelector.Current);
            LanguageSelector.OnLanguageChanged += OnLanguageChanged;
        }

        private void OnDestroy()
        {
            LanguageSelector.OnLanguageChanged -= OnLanguageChanged; ;
        }

        void Start()
        {
            Debug.Assert(backbutton != null);
            Debug.Assert(resetbutton != null);

            // Listeners are added in Start, after asserting that both buttons are assigned.
            backbutton.onClick.AddListener(delegate()
            {
                OnBackClicked(backbutton.transform);
            });

            resetbutton.onClick.AddListener(delegate()
            {
                OnResetClicked(resetbutton.transform);
            });
        }

        public void OnBackClicked(Transform tr)
        {
            Log("ResetPopup - Close Popup");
            SFXServiceLocator.GetService().Play_BackButton(tr.position);
            UIMgr.PopModal();
            gameObject.SetActive(false);
        }

        public void OnResetClicked(Transform tr)
        {
            Log("ResetPopup - DB Reset");
            SFXServiceLocator.GetService().Play_OkButton(tr.position);

            if (isDev == false)
            {
                ResetDatabase();
            }
        }

        /// <summary>
        /// Clears all three databases before transiting to the first scene.
        /// </summary>
        void ResetDatabase()
        {
            PlayerPersistentDatabase.Instance.Reset();
            HistoryDatabase.Instance.Reset();
            TutorialDatabase.Instance.Reset();

            var facade = SceneReplacer.Instance.CreateFacade();
            facade.TransitFirstScene(false);
        }

        public override bool OnBackButtonPressed()
        {
            OnBackClicked(backbutton.transform);
            return true;
        }

        public override void OnEnter()
        {
            
        }

        public override void OnExit()
        {
            // Undoes the dimming that OptionMenuView applies when it opens this popup.
            view.BrightnessModifier.Brightness = 1.0f;
        }

        public void SetOptionMenuView(OptionMenuView view)
        {
            this.view = view;
        }
    }
}
