/*
 * Base for a modeless detail panel in the manage menu that shows one entity type's description, a
 * level bar and level up/down buttons. Initialize binds the panel to its parent menu and entity
 * type, sets the info icon, localizes the description and wires the button callbacks. Run it
 * before OpenWindow, the Refresh methods or the button helpers, since they read Parent and
 * EntityType. OpenWindow registers the panel with UIMgr above every current modeless panel and
 * reveals the info panel after a delay, and CloseWindow unregisters it. Subclasses fill the
 * parameter rows and choose each button's state, and can use the shared helpers that style a
 * button as max level, upgrade cost or locked.
 */
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Buttons;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Sounds;
using Assets.Game.UI.Menus.Manage.FieldRows;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace Assets.Game.UI.Menus.Manage
{
    /// <summary>
    /// Serializable so Unity can store and show these plain data holders in the inspector.
    /// </summary>
    [Serializable]
    internal class FieldDisplayRow
    {
        public Image image;
        public Text text;
    }

    [Serializable]
    internal class FieldKeyValue
    {
        public int value_int;
    }

    [Serializable]
    internal class UpgradableFieldKeyValue
    {
        public int value_int_prev;
        public int value_int_next;
    }

    public abstract class AbstractDetailView : AbstractModalessPanel, IDetailView
    {
        [SerializeField]
        public Button closeButton;

        [SerializeField]
        private UnityEngine.GameObject infoPanel;
        [SerializeField]
        private UnityEngine.Animation infoAnim;
        [SerializeField]
        private Image infoIcon;

        [SerializeField]
        private TMP_Text infoText;
        [SerializeField]
        private TMP_Text headerText;
        /// <summary>
        /// Optional for RefreshNormalView but used without a null check by RefreshUpgradeView.
        /// </summary>
        [SerializeField]
        protected LevelBar levelBar;
        /// <summary>
        /// Public so AutoConnect or the inspector can assign them; either may be null, and
        /// Initialize then skips its wiring for that button.
        /// </summary>
        public Button levelUpButton;
        public Button levelDownButton;
        [SerializeField]
        private float infoPanelShowTime = 0.75f;

        /// <summary>
        /// Set by Initialize; the back button and the button-style helpers get the close action and
        /// button sprites through it.
        /// </summary>
        private ManageMenuView _parent;

        /// <summary>
        /// Both wrappers are created lazily: the info one by GetOrCreate in OnLanguageChanged, the
        /// header one on the first ChangeHeaderText call. After that they are reused.
        /// </summary>
        private MultiLanguageText multiLangText_info = null;
        private MultiLanguageText multiLangText_header = null;

        /// <summary>
        /// Stays None until Initialize; OnLanguageChanged asserts it has been set.
        /// </summary>
        protected EntityType _entityType = EntityType.None;

        internal ManageMenuView Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Subscribes to a static event, so OnDestroy has to remove the handler or the static event
        /// keeps a reference to a destroyed panel.
        /// </summary>
        private void Awake()
        {
            LanguageSelector.OnLanguageChanged += OnLanguageChanged;
        }

        private void OnDestroy()
        {
            LanguageSelector.OnLanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Rebinds the description text to the localization key for the current entity type, then
        /// reapplies the language's font size delta and vertical offset. Initialize calls it once
        /// with the current language, and later calls come from the language event.
        /// </summary>
        protected virtual void OnLanguageChanged(LanguageType lang)
        {
            Debug.Assert(infoText != null);
            Debug.Assert(EntityType != EntityType.None);
            MultiLanguageText.GetOrCreate(infoText, LocalizationTable.Instance.GetEntityDescKey(this.EntityType), FontAssetType.Normal, ref multiLangText_info);

            var offsets = LocalizationOffsetSettings.CurrentConfig;
            multiLangText_info.fontSizeDelta = offsets.fontSizeDelta_common;
            multiLangText_info.textOffsetY = offsets.textOffsetY_text;

            multiLangText_info.Refresh();
            infoText.Rebuild(CanvasUpdate.PostLayout); // if you don't rebuild, layout won't update.
        }

        /// <summary>
        /// Takes already resolved text, not a key. It uses the title vertical offset and the
        /// entity-name font instead of the description settings.
        /// </summary>
        public void ChangeHeaderText(string text)
        {
            if (multiLangText_header == null)
            {
                multiLangText_header = MultiLanguageText.Create(headerText);
            }

            var offsets = LocalizationOffsetSettings.CurrentConfig;
            multiLangText_header.fontSizeDelta = offsets.fontSizeDelta_common;
            multiLangText_header.textOffsetY = offsets.textOffsetY_title;
            multiLangText_header.UpdateText(text, FontAssetType.EntityName);
        }

        public abstract FieldRows.IFieldRow[] FieldRows { get; }

        public Vector3 CloseButtonPosition
        {
            get { return closeButton.transform.position; }
        }

        public EntityType EntityType
        {
            get { return _entityType; }
            private set { _entityType = value; }
        }

        /// <summary>
        /// Zenject injection fills the clips and the settings. PlayUpgradeSoundEffect and the
        /// button helpers use them without null checks, so injection has to happen before those
        /// run.
        /// </summary>
        [Inject]
        public void Construct(UIClipAssets clips, ManageMenuViewSettings manageViewSettings)
        {
            upgradeCompleteClip = clips.upgrade_general;
            this.manageViewSettings = manageViewSettings;
            popupOpenClip = clips.pop_2d;
        }

        protected void PlayUpgradeSoundEffect(Vector3 pos)
        {
            SFXServiceLocator.GetService().PlayUI(upgradeCompleteClip, pos);
        }

        /// <summary>
        /// Coroutine started by each OpenWindow. It hides the info panel, waits infoPanelShowTime
        /// seconds (0.75 by default), then shows it and plays its animation. A panel with no info
        /// panel yields nothing.
        /// </summary>
        IEnumerator ShowInfoPanel()
        {
            if (infoPanel) // for skill
            {
                infoPanel.SetActive(false);

                yield return new WaitForSeconds(infoPanelShowTime);

                infoPanel.SetActive(true);
                infoAnim.Play();
            }
        }

        /// <summary>
        /// Serialized, but Construct overwrites it when injection runs.
        /// </summary>
        [HeaderAttribute("SE (From Zenject)")]
        [SerializeField]
        private AudioClip upgradeCompleteClip;

        [SerializeField]
        private AudioClip popupOpenClip;

        protected ManageMenuViewSettings manageViewSettings;

        public virtual bool OpenWindow()
        {
            // One above the current maximum puts this panel above every registered modeless panel;
            // if the highest priority is 3, it is added with 4.
            int modalPrio = UIMgr.MaxModalessPriority + 1;
            gameObject.SetActive(true);
            UIMgr.AddModaless(this, modalPrio);

            Interactable = true;
            StartCoroutine(ShowInfoPanel());

            if (popupOpenClip != null)
                SFXServiceLocator.GetService().PlayUI(popupOpenClip, transform.position);

            return true;
        }

        public virtual bool CloseWindow()
        {
            // When UIMgr reports the panel was not removed, the method returns false and the
            // object stays active.
            bool ret = UIMgr.RemoveModaless(this);
            if (!ret)
                return false;

            gameObject.SetActive(false);

            return true;
        }

        /// <summary>
        /// Closing goes through the parent menu, so Parent must already be set by Initialize. The
        /// press is always reported as handled.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            Parent.CloseDetailView();
            return true;
        }

        /// <summary>
        /// Each call adds another set of click and hover handlers, so calling it twice makes every
        /// click run its handler twice.
        /// </summary>
        public virtual void Initialize(ManageMenuView parent, EntityType entityType)
        {
            this._parent = parent;
            this._entityType = entityType;

            if (_entityType != EntityType.None)
            {
                if (infoIcon)
                {
                    // The icon is looked up by entity type in the parent's InfoIconDic.
                    infoIcon.sprite = parent.InfoIconDic[_entityType];
                    infoIcon.Rebuild(CanvasUpdate.PostLayout);  // if you don't rebuild, layout won't update.
                }
            }

            OnLanguageChanged(LanguageSelector.Current);

            if (closeButton != null)
            {
                // The close handler plays the back-button sound at the close button's position,
                // then routes to OnBackButtonPressed, which closes through the parent.
                HoverableButton hb = closeButton.SafeGetComponent<HoverableButton>();
                hb.onClickUp += () =>
                {
                    SFXServiceLocator.GetService().Play_BackButton(CloseButtonPosition);
                    OnBackButtonPressed();
                };
            }
            if (levelUpButton != null)
            {
                // Subclass handlers receive the transform of the clicked button.
                UnityAction clickCallback = () =>
                {
                    OnLevelUpClicked(levelUpButton.transform);
                };
                levelUpButton.onClick.AddListener(clickCallback);

                var hb = levelUpButton.GetComponent<HoverableButton>();
                hb.onHoverEnter += OnLevelUpHoverEnter;
                hb.onHoverExit += OnLevelUpHoverExit;
            }
            if (levelDownButton != null)
            {
                UnityAction clickCallback = () =>
                {
                    OnLevelDownClicked(levelDownButton.transform);
                };
                levelDownButton.onClick.AddListener(clickCallback);

                var hb = levelDownButton.GetComponent<HoverableButton>();
                hb.onHoverEnter += OnLevelUpHoverEnter;
                hb.onHoverExit += OnLevelUpHoverExit;
            }

            // Starts hidden; ShowInfoPanel reveals it again after each OpenWindow.
            if (infoPanel)
                infoPanel.SetActive(false);
        }

        /// <summary>
        /// Refresh View as upgrade state
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public void RefreshUpgradeView(int level)
        {
            // At max level there is nothing to preview, so the normal view is used. With a max of
            // 10, RefreshUpgradeView(10) acts as RefreshNormalView(10), while 9 shows the upgrade
            // parameters.
            int maxLevel = EntityValueFacade.Instance.GetMaxLevel(EntityType);
            if (level == maxLevel) // maxlevel is same with normalview
            {
                RefreshNormalView(level); // delegate to normal view
                return;
            }

            levelBar.SetLevel(level);
            ShowUpgradeParameter(level);
            UpdateLevelUpButton(level);
            UpdateLevelDownButton(level);
        }

        /// <summary>
        ///  Refresh view as non upgrade state
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public void RefreshNormalView(int level)
        {
            if (levelBar)
                levelBar.SetLevel(level);
            ShowCurrentParameter(level);
            UpdateLevelUpButton(level);
            UpdateLevelDownButton(level);
        }

        /// <summary>
        /// Inspector button that fills serialized references, looked up by child name: HeaderText,
        /// CloseButton, LevelUpButton, LevelDownButton and the first LevelBar found. It also looks
        /// for an InfoPanel child.
        /// </summary>
        [Vexe.Runtime.Types.Show]
        void AutoConnect()
        {
            headerText = transform.GetChildComponent<TMP_Text>("HeaderText", true);

            closeButton = transform.GetChildComponent<Button>("CloseButton", true);
            levelUpButton = transform.GetChildComponent<Button>("LevelUpButton", true);
            levelDownButton = transform.GetChildComponent<Button>("LevelDownButton", true);
            levelBar = transform.GetComponentInChildren<LevelBar>(true);

            Transform _infoPanel = transform.FindDeepChild("InfoPanel");
            if (_infoPanel) // for spell
            {
                infoPanel = _infoPanel.gameObject;
                infoAnim = _infoPanel.GetComponentInChildren<Animation>(true);
                // The icon and text are searched only under InfoPanel's first child, while the
                // animation is searched anywhere under InfoPanel.
                infoIcon = _infoPanel.GetChild(0).GetComponentInChildren<Image>(true);
                infoText = _infoPanel.GetChild(0).GetComponentInChildren<TMP_Text>(true);
            }

            // When no info text came from InfoPanel, the text under a Desc child is used instead.
            if (!infoText)
            {
                Transform _descPanel = transform.FindDeepChild("Desc");
                if (_descPanel != null) // for spell
                {
                    infoText = _descPanel.GetComponentInChildren<TMP_Text>(true);
                }
            }
        }

        /// <summary>
        /// Subclass hooks: the Show methods fill the field rows for a level, and the Update methods
        /// set each button's state. The helpers below can do the button styling.
        /// </summary>
        protected abstract void ShowCurrentParameter(int level);
        protected abstract void ShowUpgradeParameter(int level);
        public abstract void OnLevelDownClicked(UnityEngine.Transform tr);
        public abstract void OnLevelUpClicked(UnityEngine.Transform tr);
        public abstract void OnLevelUpHoverEnter();
        public abstract void OnLevelUpHoverExit();

        public abstract void UpdateLevelUpButton(int currLv);
        public abstract void UpdateLevelDownButton(int currLv);

        /// <summary>
        /// Shows the parent's max-level sprite, hides the label and gives it the inactive colour,
        /// and disables the button. The button needs an Image; the text child is optional.
        /// </summary>
        public void SetLevelUpButtonAsMaxLevel(Button btn)
        {
            var upgradeButtonImg = btn.GetComponent<Image>();
            upgradeButtonImg.sprite = Parent.UpgradeButton_MaxLevel;

            var txt = btn.GetComponentInChildren<TMP_Text>(true);
            if (txt)
            {
                txt.enabled = false;
                txt.color = manageViewSettings.upgradeButton_Inactive_FontColor;
            }

            btn.interactable = false;
        }

        /// <summary>
        /// The cost shown is for upgrading from the current level. A button with no active text
        /// child only has its sprite and interactable state set.
        /// </summary>
        public void SetLevelUpButtonAsUpgradeCost(Button btn, EntityType type)
        {
            // The level comes from EntityValueFacade, not from the level passed to a Refresh
            // method, so previewing other levels does not change the cost shown.
            var entityVal = EntityValueFacade.Instance;
            int currLv = entityVal.GetCurrentLevel(type);
            int upgradeCost = entityVal.GetUpgradeCost(type, currLv);

            var text = btn.GetComponentInChildren<TMP_Text>(true);
            var btnImg = btn.GetComponent<Image>();
            if (entityVal.IsUpgradable(type))
            {
                btnImg.sprite = Parent.UpgradeButton_Enable;
                if (text)
                    text.color = manageViewSettings.upgradeButton_Active_FontColor;
            }
            else
            {
                btnImg.sprite = Parent.UpgradeButton_Disable;
                if (text)
                    text.color = manageViewSettings.upgradeButton_Inactive_FontColor;
            }

            if (text)
            {
                text.text = upgradeCost.ToString();
            }

            // IsUpgradable is queried again here for interactability, apart from the sprite and
            // colour choice above.
            bool interactable = entityVal.IsUpgradable(type);
            btn.interactable = interactable;
        }

        /// <summary>
        /// Shows the unlock cost and enables the button only when the type is unlockable. Unlike
        /// the upgrade helper, it leaves the label colour unchanged.
        /// </summary>
        public void SetLevelUpButtonAsLocked(Button btn, EntityType type)
        {
            var entityVal = EntityValueFacade.Instance;
            int unlockCost = entityVal.GetUnlockRequiredCost(type);

            var text = btn.GetComponentInChildren<TMP_Text>(true);
            var btnImg = btn.GetComponent<Image>();
            if (text)
            {
                text.text = unlockCost.ToString();
            }

            bool unlockable = entityVal.IsUnlockable(type);
            if (unlockable)
            {
                btnImg.sprite = Parent.UnlockButton_Enable;
            }
            else
            {
                btnImg.sprite = Parent.UnlockButton_Disable;
            }

            btn.interactable = unlockable;
        }
    }
}
