/*
 * Base for one attribute row in a manage detail view: an icon, a description, and a value panel
 * with a current bar and an upgrade bar. Awake first fills missing references by child name,
 * records the value panel width as the full bar width, then localizes the description and
 * subscribes to language changes. The description's font size depends on the kind of detail view
 * the row sits in, found by walking up the parent objects' names for spell, tower or troop
 * prefixes. Subclasses implement SetValue to render one value or a before/after pair.
 */
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.M17N;
using Assets.Game.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    public abstract class AbstractFieldRow : BaseBehaviour, IFieldRow
    {
        /// <summary>
        /// Name prefixes of ancestor objects that tell which kind of detail view a row belongs to.
        /// </summary>
        private readonly string[] rootNamePrefixes_spell = new string[]
        {
            "Manage_Detail_Spell",
            "DetailView_Spell"
        };
        private readonly string[] rootNamePrefixes_troop = new string[]
        {
            "Manage_Detail_Troop",
            "DetailView_Troop"
        };
        private readonly string[] rootNamePrefixes_tower = new string[]
        {
            "Manage_Detail_Tower",
            "DetailView_Tower"
        };

        #region Inspector Tuning     
        [SerializeField]
        private Color32 _upgradeFontColor;

        /// <summary>
        /// UpgradeBar의 색상을 설정하는 인터페이스.
        /// Value는 존재하지 않는다.
        /// </summary>
        public Color32 UpgradeFontColor
        {
            // Write-only. The colour is kept in the serialized field and is applied to the upgrade
            // bar image only when one is connected.
            set
            {
                this._upgradeFontColor = value;
                if (this.upgradeBar != null)
                    this.upgradeBar.color = this._upgradeFontColor;
            }
        }

        #endregion Inspector Tuning

        public Image image = null;
        public RectTransform valuePanel = null;
        public Image currBar = null;
        public Image upgradeBar = null;
        public TMP_Text descText = null;
        /// <summary>
        /// Full bar width, read once in Awake. Subclasses scale bars against it, and it stays 0
        /// when there is no current bar.
        /// </summary>
        protected float barOriginWidth;
        private MultiLanguageText multiLangText = null;

        private void Awake()
        {
            AutoConnect();

            // The width is read only when a current bar exists, and valuePanel must then exist
            // too.
            if (currBar != null)
            {
                barOriginWidth = valuePanel.sizeDelta.x;
            }

            // Localizes once now, then again on each language change event.
            OnLanguageChanged(LanguageSelector.Current);
            LanguageSelector.OnLanguageChanged += OnLanguageChanged;
        }

        private void OnDestroy()
        {
            LanguageSelector.OnLanguageChanged -= OnLanguageChanged;
        }

        private bool IsPrefixMatch(string str, string[] prefixes)
        {
            foreach (var prefix in prefixes)
            {
                if (str.StartsWith(prefix))
                {
                    return true;
                }
            }

            return false;
        }

        private EntityCategory GetCategoryFromName(string str)
        {
            // Spell prefixes are tested before tower and troop, so a name that matches several
            // lists counts as a spell.
            if (IsPrefixMatch(str, rootNamePrefixes_spell))
            {
                return EntityCategory.Spell;
            }
            else if (IsPrefixMatch(str, rootNamePrefixes_tower))
            {
                return EntityCategory.Tower;
            }
            else if (IsPrefixMatch(str, rootNamePrefixes_troop))
            {
                return EntityCategory.Troop;
            }
            else
            {
                return EntityCategory.None;
            }
        }

        /// <summary>
        /// Walks from the direct parent up to the root and returns the first match; a row under an
        /// object named DetailView_Troop_Archer yields Troop. With no match it asserts and falls
        /// back to Tower.
        /// </summary>
        private EntityCategory GetCategory()
        {
            for (var curr = base.transform.parent; curr != null; curr = curr.parent)
            {
                var category = GetCategoryFromName(curr.name);
                if (category != EntityCategory.None)
                {
                    return category;
                }
            }

            Debug.Assert(false, "cannot select entity category");
            return EntityCategory.Tower;
        }

        protected virtual void OnLanguageChanged(LanguageType lang)
        {
            // The wrapper is created on the first call that has a description text, then reused.
            if (multiLangText == null && descText != null)
            {
                multiLangText = MultiLanguageText.Create(descText);
            }

            if (multiLangText != null)
            {
                var offsets = LocalizationOffsetSettings.CurrentConfig;

                var category = GetCategory();
                multiLangText.fontSizeDelta = offsets.GetFontSizeDelta_manageDetailAttr(category);
                multiLangText.textOffsetY = offsets.textOffsetY_text;

                // Re-renders the text already in descText with the new font settings; the text is
                // not looked up again by key.
                multiLangText.UpdateText(descText.text, FontAssetType.Normal);
            }
        }

        // Descction : AutoConnect() 메소드 Wrapper
        [Show]
        private void AutoConnect()
        {
            AutoConnectByName("Icon", "Desc", "CurrentValueBar", "UpgradeValueBar");
        }

        /// <summary>
        /// Fills only references that are still null, so inspector assignments are kept. Bars are
        /// searched only inside ValuePanel and stay null when it is missing.
        /// </summary>
        private void AutoConnectByName(
            string imageName, 
            string descName, 
            string currValueName, 
            string upgradeValueName)
        {
            if (image == null)
                image = this.transform.GetChildComponent<Image>(imageName, true);

            if (descText == null)
                descText = this.transform.GetChildComponent<TMP_Text>(descName, true);

            if (valuePanel == null)
                valuePanel = this.transform.GetChildComponent<RectTransform>("ValuePanel", true);

            if (valuePanel != null)
            {
                if (currBar == null)
                    currBar = valuePanel.GetChildComponent<Image>(currValueName, true);
                if (upgradeBar == null)
                    upgradeBar = valuePanel.GetChildComponent<Image>(upgradeValueName, true);
            }
        }

        /// <summary>
        /// In the subclasses shown, equal prev and next mean one current value, and different
        /// values mean a before/after pair.
        /// </summary>
        public abstract void SetValue(float prev, float next);
    }
}
