/*
 * Runs the options sub-panel of the root menu. Awake hides the reset and language popups, hands
 * each popup this view and subscribes to language changes. Initialize wires the buttons, applies
 * the current language once and builds the BGM and sound-effect component groups. Each OnShow
 * copies volumes and on/off flags from the option model into the bars and toggles. Bar and toggle
 * handlers report user input through DispatchVolumeEvent, which writes to the model through the
 * channel's accessor, so Initialize must have run before any such event arrives.
 */
using System;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.Utils;
using Assets.Game.Options;
using Assets.Game.Sounds;
using Assets.Game.UI.Menus.Root;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Menus.Option
{
    public class OptionMenuView : BaseSubPanel<RootMenuButtonType>
    {
        [Serializable]
        public class FlagSprites
        {
            public Sprite english;
            public Sprite korean;
            public Sprite spanish;
            public Sprite chinese;
            public Sprite german;
            public Sprite french;
            public Sprite russian;
            public Sprite japanese;

            /// <summary>
            /// Rebuilds the lookup on every call and indexes it by the enum's integer value; slot 0
            /// is never filled. Any language whose slot is null falls back to the english sprite,
            /// which covers slot 0 and any flag left unassigned in the inspector. For example, an
            /// unassigned german field shows the english flag.
            /// </summary>
            public Sprite GetFlagSprite(LanguageType lang)
            {
                var sprites = new Sprite[Assets.QuaneRio.EnumExtensions<LanguageType>.TotalCount];
                sprites[1] = english;
                sprites[2] = korean;
                sprites[3] = spanish;
                sprites[4] = chinese;
                sprites[5] = german;
                sprites[6] = french;
                sprites[7] = russian;
                sprites[8] = japanese;

                var sprite = sprites[(int)lang];
                if(sprite == null)
                {
                    return sprites[1];
                }
                return sprite;
            }

            /// <summary>
            /// Fills only the fields that are still null by looking sprites up by name, so flags
            /// already assigned in the inspector are kept.
            /// </summary>
            [Show]
            public void AutoConnect()
            {
                if (english == null)
                    english = AssetFinder.FindSprite("language_english");
                if (chinese == null)
                    chinese = AssetFinder.FindSprite("language_chinese");
                if (french == null)
                    french = AssetFinder.FindSprite("language_france");
                if (german == null)
                    german = AssetFinder.FindSprite("language_germany");
                if (japanese == null)
                    japanese = AssetFinder.FindSprite("language_japanese");
                if (korean == null)
                    korean = AssetFinder.FindSprite("language_korean");
                if (russian == null)
                    russian = AssetFinder.FindSprite("language_russian");
                if (spanish == null)
                    spanish = AssetFinder.FindSprite("language_spanish");
            }
        }

        /// <summary>
        /// Bundles one volume channel's parts: the model accessor that stores the value, plus the
        /// bar and toggle that display it. This lets the dispatch methods treat either channel the
        /// same way.
        /// </summary>
        private class VolumeComponentGroup
        {
            public IVolumeAccessor volumeAccessor;
            public SegmentableBar bar;
            public ToggleButton toggleButton;
        }

        public FlagSprites flagSprites;

        public Button backButton;
        public Button resetButton;
        public Button creditButton;
        public Button languageButton;
        public TMP_Text titleText;

        public SegmentableBar BGMBar;
        public SegmentableBar SFXBar;

        [SerializeField]
        ToggleButton bgmButton;
        [SerializeField]
        ToggleButton sfxButton;

        [SerializeField]
        ResetPopupView resetPopup;
        [SerializeField]
        LanguagePopupView languagePopup;

        [SerializeField]
        RootMenuView rootMenuView;

        /// <summary>
        /// Found in Awake among the children, including inactive ones, and played by OnShow.
        /// </summary>
        Animation anim;

        public void SetRootMenuView(RootMenuView v)
        {
            this.rootMenuView = v;
        }

        [SerializeField]
        BrightnessModifier _brightnessModifier;

        public BrightnessModifier BrightnessModifier { get { return _brightnessModifier; } }

        MultiLanguageText multiLangText_header;

        VolumeComponentGroup bgmVolumeCompGroup;
        VolumeComponentGroup sfxVolumeCompGroup;

        /// <summary>
        /// Brightness applied to the menu while a popup is open; ResetPopupView.OnExit sets it back
        /// to 1.
        /// </summary>
        [SerializeField]
        float darkBrightness = 0.5f;

        protected override Vector3 BackButtonPosition
        {
            get
            {
                return backButton.transform.position;
            }
        }

        private void Awake()
        {
            // The popups start hidden and receive this view so they can reach BrightnessModifier
            // when they close.
            Debug.Assert(resetPopup != null);
            resetPopup.gameObject.SetActive(false);
            resetPopup.SetOptionMenuView(this);

            Debug.Assert(languagePopup != null);
            languagePopup.gameObject.SetActive(false);
            languagePopup.SetOptionMenuView(this);

            anim = GetComponentInChildren<Animation>(true);

            // Only later changes arrive through this event. Initialize applies the language that
            // is current at start, and OnDestroy removes the handler.
            LanguageSelector.OnLanguageChanged += OnLanguageChanged;
        }

        private void OnDestroy()
        {
            LanguageSelector.OnLanguageChanged -= OnLanguageChanged;
        }

        private void OnLanguageChanged(LanguageType lang)
        {
            // Swaps the language button's image for the new language's flag, then refreshes the
            // localized title.
            var sprite = flagSprites.GetFlagSprite(lang);
            var img = languageButton.GetComponent<Image>();
            img.sprite = sprite;

            // The field is passed by ref so the helper can store the text wrapper in it. The size
            // and offset from the current localization config are applied before Refresh.
            MultiLanguageText.GetOrCreate(titleText, "menu_option", FontAssetType.EntityName, ref multiLangText_header);
            var config = LocalizationOffsetSettings.CurrentConfig;

            multiLangText_header.fontSizeDelta = config.fontSizeDelta_common;
            multiLangText_header.textOffsetY = config.textOffsetY_title;
            multiLangText_header.Refresh();
        }

        protected override void OnShow()
        {
            // Re-read on every show, so the bars and toggles reflect the stored model rather than
            // whatever they showed when last hidden.
            var options = OptionDatabase.Instance.Model;

            BGMBar.Value = options.VolumeBgm;
            BGMBar.UpdateGraph();
            bgmButton.ActiveFlag = options.ActiveVolumeBgm;


            SFXBar.Value = options.VolumeEffect;
            SFXBar.UpdateGraph();
            sfxButton.ActiveFlag = options.ActiveVolumeEffect;

            anim.Play("StageListView_Open");

            // Marks this panel's button on the root menu as selected; OnHide sends the matching
            // Deselect.
            MenuMgr.root.GetButton(MenuType).PlaySelectAnim();
        }

        protected override void OnHide()
        {
            MenuMgr.root.GetButton(MenuType).StopSelectAnim();
        }

        public override void Initialize(UIManager uimgr
            , MenuManager mgr
            , SubPanelGroup<RootMenuButtonType> group
            , RootMenuButtonType menuType)
        {
            base.Initialize(uimgr, mgr, group, menuType);


            // A button left unassigned simply gets no listener.
            if (backButton != null)
            {
                backButton.onClick.AddListener(delegate ()
                {
                    OnBackButtonPressed();
                });
            }

            if (resetButton != null)
            {
                resetButton.onClick.AddListener(delegate ()
                {
                    OnResetClicked(resetButton.transform);
                });
            }

            if (creditButton != null)
            {
                creditButton.onClick.AddListener(delegate ()
                {
                    OnCreditClicked(creditButton.transform);
                });
            }

            if (languageButton != null)
            {
                languageButton.onClick.AddListener(delegate ()
                {
                    OnLanguageClicked(languageButton.transform);
                });
            }

            // Applies the language that is already current, since the event subscribed in Awake
            // fires only on later changes.
            OnLanguageChanged(LanguageSelector.Current);

            // Until this runs, both volume groups are null, so DispatchVolumeEvent needs
            // Initialize to have been called first.
            InitializeVolumeComponentGroups();
        }

        private void OnResetClicked(Transform tr)
        {
            SFXServiceLocator.GetService().Play_OkButton(tr.position);

            resetPopup.gameObject.SetActive(true);
            // Dims the menu behind the popup before pushing the popup as a modal.
            BrightnessModifier.Brightness = darkBrightness;
            UIMgr.PushModal(resetPopup);
        }

        private void OnLanguageClicked(Transform tr)
        {
            SFXServiceLocator.GetService().Play_OkButton(tr.position);

            languagePopup.gameObject.SetActive(true);
            BrightnessModifier.Brightness = darkBrightness;
            UIMgr.PushModal(languagePopup);
        }

        private void OnCreditClicked(Transform tr)
        {
            // Leaves the options panel through the normal back path first, then asks the root menu
            // to open the credits panel.
            OnBackButtonPressed();
            rootMenuView.OnButtonClicked(RootMenuButtonType.Credit);
        }

        public override bool OnBackButtonPressed()
        {
            // Re-enables the root menu's Option button so it can be clicked again, then lets the
            // base class handle the rest of the back press.
            var menu = MenuMgr.root.GetButton(RootMenuButtonType.Option);
            menu.Button.enabled = true;

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Maps a mode to its component group; any mode other than BGM or SoundEffect yields null.
        /// </summary>
        VolumeComponentGroup GetVolumeComponentGroup(VolumeMode mode)
        {
            switch (mode)
            {
                case VolumeMode.BGM:
                    return bgmVolumeCompGroup;
                case VolumeMode.SoundEffect:
                    return sfxVolumeCompGroup;
                default:
                    break;
            }

            return null;
        }

        void InitializeVolumeComponentGroups()
        {
            var model = OptionDatabase.Instance.Model;

            bgmVolumeCompGroup = new VolumeComponentGroup
            {
                volumeAccessor = new BgmVolumeAccessor(model),
                bar = this.BGMBar,
                toggleButton = this.bgmButton
            };

            sfxVolumeCompGroup = new VolumeComponentGroup
            {
                volumeAccessor = new SoundEffectVolumeAccessor(model),
                bar = this.SFXBar,
                toggleButton = this.sfxButton
            };
        }

        /// <summary>
        /// Single entry point for volume input: VolumeSegmentableBarHandler sends Touch and Modify,
        /// and VolumeButtonHandler sends Toggle. The event's mode picks the channel, and its type
        /// picks the handler.
        /// </summary>
        public void DispatchVolumeEvent(VolumeEvent evt)
        {
            var comps = GetVolumeComponentGroup(evt.mode);
            switch (evt.evt)
            {
                case VolumeEventType.Modify:
                    DispatchVolumeEvent_Modify(evt, comps);
                    break;
                case VolumeEventType.Toggle:
                    DispatchVolumeEvent_Toggle(evt, comps);
                    break;
                case VolumeEventType.Touch:
                    DispatchVolumeEvent_Touch(evt, comps);
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
        }

        /// <summary>
        /// Touching the bar of a channel that is switched off turns it back on by toggling its
        /// button. Only the BGM channel plays the OK sound here, at the touched transform's
        /// position.
        /// </summary>
        void DispatchVolumeEvent_Touch(VolumeEvent evt, VolumeComponentGroup comps)
        {
            var toggleBtn = comps.toggleButton;
            if(!toggleBtn.ActiveFlag)
            {
                toggleBtn.Toggle();
            }

            if(evt.mode == VolumeMode.BGM)
            {
                var pos = evt.transform.position;
                SFXServiceLocator.GetService().Play_OkButton(pos);
            }
        }

        void DispatchVolumeEvent_Modify(VolumeEvent evt, VolumeComponentGroup comps)
        {
            // Stores the bar's raw value into the model through the channel's accessor.
            var accessor = comps.volumeAccessor;
            accessor.Volume = evt.rawVolume;
        }

        void DispatchVolumeEvent_Toggle(VolumeEvent evt, VolumeComponentGroup comps)
        {
            var accessor = comps.volumeAccessor;
            // The flag is set on the model first, so the bar updates below read the accessor after
            // the change.
            accessor.ActiveFlag = evt.enable;

            var bar = comps.bar;
            if (evt.enable)
            {
                // Turning the channel on restores the bar to the stored raw volume through Value.
                bar.Value = comps.volumeAccessor.RawVolume;
            }
            else
            {
                // toggle로 Volume을 조절할 때는 Value 프로퍼티를 사용하면 안된다.
                // propagate event를 타고 BGMHandler에서 불려진 OnValueChanged에 Dispatch하여
                // 무한루프에 빠지기 때문이다. 
                bar.RawValue = accessor.Volume;
                // RawValue is assigned directly, so the bar is redrawn here explicitly.
                bar.UpdateGraph();
            }
        }
    }
}
