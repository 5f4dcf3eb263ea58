using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using Assets.QuaneRio;
using Assets.QuaneRio.M17N;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Effects;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Sounds;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using Assets.Game.Entities;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Combat.Panels
{
    /// <summary>
    /// UI Panel that shows up only when player won the combat.
    /// </summary>
    public class CombatWinView : BaseCombatFinishView
    {
        [Serializable]
        public class TotalStarPanelConfig
        {
            public Image starGauge;
            public TMP_Text totalStarNumText;
            public TMP_Text perfectStarText;
            public TMP_Text nextUnlockStarText;
            public Image[] cardImages;
            public TMP_Text collectionText;
        }

        [Serializable]
        public class NewPanelConfig
        {
            public TMP_Text titleText_troop;
            public TMP_Text titleText_skill;
            public TMP_Text titleText_congrats;

            public Image[] cardImages;
            public Image image_congrats;

            public TMP_Text nameText;

            public TMP_Text congratsText;

            // Text colors for card name
            public Color troopTextColor = HexConverter.HexToColor(0x5A290E);
            public Color lightningTextColor = HexConverter.HexToColor(0x3C5E75);
            public Color pickTextColor = HexConverter.HexToColor(0x481645);
            public Color foodTextColor = HexConverter.HexToColor(0x6E400C);
            public Color rageTextColor = HexConverter.HexToColor(0xC33244);
            public Color healTextColor = HexConverter.HexToColor(0x317D1E);
        }

        [Header("Elements")]
        public Button goToNextStageButton;
        public GameObject[] stars;
        public GameObject[] stars_ghost;              // Starting star ui
        public GameObject[] stars_effect;             // When a star appears, play this effect
        public GameObject[] new_stars_effect;         // Show this object if there is a new star
        public GameObject[] new_stars_effect_bang;    // Explosion efffect after 'new_stars_effect' reaches totalStarPanel
        public GameObject[] stars_desc;               // Star description
        public GameObject unlock_effect;              // Play this whenever the stargauge is full
        public Sprite star1_desc_gold;
        public Sprite star2_desc_gold;
        public Sprite star3_desc_gold;

        GameObject totalStarPanel;                    // The left panel that shows total number of stars the player have
        [SerializeField]
        TotalStarPanelConfig totalStarPanelConfig;

        GameObject newPanel;                          // The panel on the bottom. Shows unlocked card or 'Perfect'
        [SerializeField]
        NewPanelConfig newPanelConfig;

        // Before the clear, the player had these cards
        List<CardStatus> playerCards = new List<CardStatus>();

        PlayerPersistentModel playerDB;

        #region MultiLanauge Texts
        MultiLanguageText multiLangText_collection;
        MultiLanguageText multiLangText_newSkill;
        MultiLanguageText multiLangText_newTroop;
        MultiLanguageText multiLangText_congrats;
        MultiLanguageText multiLangText_allStar;
        MultiLanguageText multiLangText_unlocked;
        #endregion

        #region Unlock Related Properties
        EntityType nextUnlcokEntityType;
        bool needToShowAdditionalPanel;
        bool needToShowNewPanel;                  
        bool needToShowCongrats;
        EntityType unlocked_entityType = EntityType.TroopBase01;
        EntityType savedNextUnlcokEntityType = EntityType.TroopBase01;  // This is used when language is changed
        #endregion

        #region Gauge Related Properties
        int curTotalStarCount;
        int prevTotalStarCount;

        bool needToUpdateGaugeFillAmount;
        float gauge_initAmount;
        [SerializeField] float gauge_totalFillTime = 2;
        float gauge_unitFillTime;
        Queue<float> gauge_targetAmountQueue = new Queue<float>();
        #endregion

        // Updates a text that shows how many star remains from perfect clear
        // It also calculates the text size as well
        // Note that it must be called when the language changes
        private void UpdatePerfectClearText(int maxStarCount)
        {
            Debug.Assert(totalStarPanelConfig.perfectStarText != null);

            StringBuilder sb = new StringBuilder();
            // Rich-text layout: the count, a star sprite, then the localized label in the normal
            // font, since the sprite markup would otherwise use the text's own font.
            sb.AppendFormat("<size=150%>{0}</size>", maxStarCount);
            sb.Append("<space=2em>");
            sb.Append("<size=200%><voffset=0.3em><sprite=\"SpriteAssets_star\" index=0></voffset></size>");
            sb.Append("<space=-1.5em> ");
            string fontName = FontSelector.GetFontName(FontAssetType.Normal);
            sb.AppendFormat("<font=\"{0}\">", fontName);
            sb.Append(LocalizationTable.Instance.Get("ingame_to_perfect_clear"));
            sb.Append("</font>");
            totalStarPanelConfig.perfectStarText.text = sb.ToString();
        }

        // Updates a text that shows how many star remains from next unlock
        // It also calculates the text size as well
        // Note that it must be called when the language changes
        private void UpdateNextUnlockText(EntityType nextUnlcokEntityType)
        {
            Debug.Assert(totalStarPanelConfig.nextUnlockStarText != null);

            int starNum = LevelUpTable.Instance.GetNextUnlockStar(nextUnlcokEntityType);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<size=150%>{0}</size>", starNum);
            sb.Append("<space=2em>");
            sb.Append("<size=200%><voffset=0.3em><sprite=\"SpriteAssets_star\" index=0></voffset></size>");
            sb.Append("<space=-1.5em> ");
            string fontName = FontSelector.GetFontName(FontAssetType.Normal);
            sb.AppendFormat("<font=\"{0}\">", fontName);
            sb.Append(LocalizationTable.Instance.Get("ingame_to_next_unlock_suffix"));
            sb.Append("</font>");
            // The suffix and main label are placed on separate lines.
            sb.AppendLine();
            sb.AppendFormat("<font=\"{0}\">", fontName);
            sb.Append(LocalizationTable.Instance.Get("ingame_to_next_unlock"));
            sb.Append("</font>");
            totalStarPanelConfig.nextUnlockStarText.text = sb.ToString();
        }
        
        /// <summary>
        /// Change displayed texts when language is changed
        /// </summary>
        protected override void OnLanguageChanged(LanguageType lang)
        {
            base.OnLanguageChanged(lang);

            // The name, title and congrats texts share the same size delta and offset; the
            // all-star text keeps a delta of 0 and its offset is not changed.
            LocalizationOffsetSettings config = LocalizationOffsetSettings.CurrentConfig;
            float textSizeDelta = config.fontSizeDelta_finishInfoTitle;
            float textSizeDelta_congrats = 0;
            float textOffsetY = config.textOffsetY_finishInfoTitle;

            MultiLanguageText.GetOrCreate(totalStarPanelConfig.collectionText, "ingame_collection", FontAssetType.EntityName, ref multiLangText_collection);
            multiLangText_collection.fontSizeDelta = textSizeDelta;
            multiLangText_collection.textOffsetY = textOffsetY;
            multiLangText_collection.Refresh();

            // GetOrCreate may reuse an existing instance, so the key is set again to follow the
            // current unlocked_entityType.
            MultiLanguageText.GetOrCreate(newPanelConfig.nameText, LocalizationTable.Instance.GetEntityNameKey(unlocked_entityType), 
                FontAssetType.Normal, ref multiLangText_unlocked);
            multiLangText_unlocked.SetTranslationKey(LocalizationTable.Instance.GetEntityNameKey(unlocked_entityType));
            multiLangText_unlocked.fontSizeDelta = textSizeDelta;
            multiLangText_unlocked.textOffsetY = textOffsetY;
            multiLangText_unlocked.Refresh();

            MultiLanguageText.GetOrCreate(newPanelConfig.titleText_skill, "ingame_new_skill", FontAssetType.EntityName, ref multiLangText_newSkill);
            multiLangText_newSkill.fontSizeDelta = textSizeDelta;
            multiLangText_newSkill.textOffsetY = textOffsetY;
            multiLangText_newSkill.Refresh();

            MultiLanguageText.GetOrCreate(newPanelConfig.titleText_troop, "ingame_new_unit", FontAssetType.EntityName, ref multiLangText_newTroop);
            multiLangText_newTroop.fontSizeDelta = textSizeDelta;
            multiLangText_newTroop.textOffsetY = textOffsetY;
            multiLangText_newTroop.Refresh();

            MultiLanguageText.GetOrCreate(newPanelConfig.titleText_congrats, "ingame_congratulations", FontAssetType.EntityName, ref multiLangText_congrats);
            multiLangText_congrats.fontSizeDelta = textSizeDelta;
            multiLangText_congrats.textOffsetY = textOffsetY;
            multiLangText_congrats.Refresh();

            MultiLanguageText.GetOrCreate(newPanelConfig.congratsText, "ingame_all_star", FontAssetType.Normal, ref multiLangText_allStar);
            multiLangText_allStar.fontSizeDelta = textSizeDelta_congrats;
            multiLangText_allStar.Refresh();

            int maxStarCount = StarCounter.Instance.MaxStarCount;
            UpdatePerfectClearText(maxStarCount);
            // Uses the saved entity because nextUnlcokEntityType may be None when only the
            // perfect-clear text applies.
            UpdateNextUnlockText(savedNextUnlcokEntityType);
        }

        /// <summary>
        /// Binds UI elements.
        /// </summary>
        [Show]
        public override void AutoConnect()
        {
            base.AutoConnect();

            #region For New Card Panel

            newPanelConfig = new NewPanelConfig();
            newPanelConfig.titleText_troop = transform.FindDeepChild("HeaderText_Troop").GetComponent<TMP_Text>();
            newPanelConfig.titleText_skill = transform.FindDeepChild("HeaderText_Skill").GetComponent<TMP_Text>();
            newPanelConfig.titleText_congrats = transform.FindDeepChild("HeaderText_Congratulations").GetComponent<TMP_Text>();

            // Includes inactive children, since the card images start hidden and are shown one at
            // a time.
            newPanelConfig.cardImages = transform.FindDeepChild("Images").GetComponentsInChildren<Image>(true);
            newPanelConfig.nameText = transform.FindDeepChild("Text_Name").GetComponent<TMP_Text>();

            newPanelConfig.image_congrats = transform.FindDeepChild("Image_Perfect").GetComponent<Image>();
            newPanelConfig.congratsText = transform.FindDeepChild("Text_Perfect").GetComponent<TMP_Text>();
            #endregion

            #region For Total Star Panel

            totalStarPanelConfig = new TotalStarPanelConfig();

            // Collection Text
            totalStarPanelConfig.collectionText = transform.FindDeepChild("text_title").GetComponent<TMP_Text>();

            // Gauge Bar
            totalStarPanelConfig.starGauge = transform.FindDeepChild("circle_gauge").GetComponent<Image>();

            // Star Number Text inside the gauge bar
            totalStarPanelConfig.totalStarNumText = transform.FindDeepChild("totalStarNumText").GetComponent<TMP_Text>();

            // Punch Clear Text   
            totalStarPanelConfig.perfectStarText = transform.FindDeepChild("PerfectStarText").GetComponent<TMP_Text>();
            Debug.Assert(totalStarPanelConfig.perfectStarText != null);

            // Next Unlock Text
            totalStarPanelConfig.nextUnlockStarText = transform.FindDeepChild("NextUnlockText").GetComponent<TMP_Text>();
            Debug.Assert(totalStarPanelConfig.nextUnlockStarText != null);

            // A group of cards that must be shown when several star clear condiions are  
            totalStarPanelConfig.cardImages = transform.FindDeepChild("Images_small").GetComponentsInChildren<Image>(true);
            #endregion

            additionalPanel = transform.FindDeepChild("AdditionalPanel").gameObject;
            additionalPanelAnim = additionalPanel.GetComponent<Animation>();
            totalStarPanel = transform.FindDeepChild("TotalStarPanel").gameObject;
            newPanel = transform.FindDeepChild("NewPanel").gameObject;

            // The star arrays all hold three entries; object names are numbered from 1, so the
            // name index is i + 1.
            int numberOfStars = 3;
            stars = new GameObject[numberOfStars];
            stars_ghost = new GameObject[numberOfStars];
            stars_effect = new GameObject[numberOfStars];
            new_stars_effect = new GameObject[numberOfStars];
            new_stars_effect_bang = new GameObject[numberOfStars];
            stars_desc = new GameObject[numberOfStars];

            string starFormat = "star_{0}_on";
            string starGhostFormat = "star_{0}_ghost";
            string starEffectFormat = "star_effect_{0}";
            string newStarEffectFormat = "new_star_effect_{0}";
            string newStarEffectBangFormat = "new_star_effect_bang_{0}";
            string starDescFormat = "star_{0}_desc";

            for (int i = 0; i < numberOfStars; i++)
            {
                stars[i] = transform.FindDeepChild(string.Format(starFormat, i + 1)).gameObject;
                stars[i].SetActive(false);

                stars_ghost[i] = transform.FindDeepChild(string.Format(starGhostFormat, i + 1)).gameObject;
                stars_ghost[i].SetActive(false);

                stars_effect[i] = transform.FindDeepChild(string.Format(starEffectFormat, i + 1)).gameObject;
                stars_effect[i].SetActive(false);

                new_stars_effect[i] = transform.FindDeepChild(string.Format(newStarEffectFormat, i + 1)).gameObject;
                new_stars_effect[i].SetActive(false);

                new_stars_effect_bang[i] = transform.FindDeepChild(string.Format(newStarEffectBangFormat, i + 1)).gameObject;
                new_stars_effect_bang[i].SetActive(false);

                // Description objects stay active; only their sprite changes when a star is
                // gained.
                stars_desc[i] = transform.FindDeepChild(string.Format(starDescFormat, i + 1)).gameObject;
            }

            unlock_effect = transform.FindDeepChild("unlock_effect").gameObject;
            unlock_effect.SetActive(false);
        }

        /// <summary>
        /// Binds callbacks and others
        /// </summary>
        public override void Initialize(CombatUIManager mgr)
        {           
            if (goToWorldMapButton != null)
            {
                // DisableAllButtons runs before each handler so a second tap cannot start another
                // navigation.
                goToWorldMapButton.onClick.AddListener(() =>
                {
                    DisableAllButtons();
                    OnGoToWorldMapClicked(goToWorldMapButton.transform);
                });
            }
            if (goToManageButton != null)
            {
                goToManageButton.onClick.AddListener(() =>
                {
                    DisableAllButtons();
                    OnGoToUpgradeClicked(goToWorldMapButton.transform);
                });
            }
            if (goToNextStageButton != null)
            {
                goToNextStageButton.onClick.AddListener(() =>
                {
                    DisableAllButtons();
                    OnGotoNextStageClicked(goToWorldMapButton.transform);
                });
            }
            // Hidden until BeginEnter decides whether there is something to show.
            additionalPanel.SetActive(false);
        }

        protected override void DisableAllButtons()
        {
            base.DisableAllButtons();
            // The next-stage button is owned by this view, so the base version does not cover it.
            goToNextStageButton.enabled = false;
        }
        
        /// <summary>
        /// Show congrats ui when all stars are collected
        /// </summary>
        IEnumerator ShowCongrats()
        {
            additionalPanel.SetActive(true);

            newPanelConfig.titleText_troop.gameObject.SetActive(false);
            newPanelConfig.titleText_skill.gameObject.SetActive(false);
            newPanelConfig.titleText_congrats.gameObject.SetActive(true);

            // All unlock card images are hidden so only the congrats image shows.
            for (int i = 0; i < newPanelConfig.cardImages.Length; i++)
            {
                Image item = newPanelConfig.cardImages[i];

                item.gameObject.SetActive(false);
            }

            newPanelConfig.image_congrats.gameObject.SetActive(true);
            // Cleared name text is marked dirty so the previous entity name does not linger on the
            // mesh.
            newPanelConfig.nameText.text = string.Empty;
            newPanelConfig.nameText.SetAllDirty();
            newPanelConfig.nameText.gameObject.SetActive(false);
            newPanelConfig.congratsText.gameObject.SetActive(true);

            additionalPanelAnim.Play("UnlockPanel_Change_Perfect");
            // Waits for the transition before switching to the looping clip.
            while (additionalPanelAnim.isPlaying)
                yield return null;

            additionalPanelAnim.Play("UnlockPanel_Continuing");
        }

        /// <summary>
        /// Displays and animates cards and their description
        /// </summary>
        IEnumerator ShowUnlockPanel(CardStatus card)
        {
            additionalPanel.SetActive(true);

            EntityCategory category = EntityCategoryTable.Get(card.Type);
            bool isTroop = (category == EntityCategory.Troop);

            // Skill and troop headers are mutually exclusive.
            newPanelConfig.titleText_skill.gameObject.SetActive(!isTroop);
            newPanelConfig.titleText_troop.gameObject.SetActive(isTroop);

            for (int i = 0; i < newPanelConfig.cardImages.Length; i++)
            {
                Image item = newPanelConfig.cardImages[i];
                EntityTypeHolder entTypeHolder = item.GetComponent<EntityTypeHolder>();
                // The card image whose EntityTypeHolder matches the unlocked type is the only one
                // left visible.
                if (entTypeHolder.Type == card.Type)
                {
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }

            Debug.Assert(multiLangText_unlocked != null);
            multiLangText_unlocked.SetTranslationKey(LocalizationTable.Instance.GetEntityNameKey(card.Type));
            multiLangText_unlocked.Refresh();

            #region Set text color
            if (isTroop)
            {
                newPanelConfig.nameText.color = newPanelConfig.troopTextColor;
            }
            else
            {
                // Spell types with no case keep the color set earlier.
                switch (card.Type)
                {
                    case EntityType.Spell02:
                        newPanelConfig.nameText.color = newPanelConfig.lightningTextColor;
                        break;
                    case EntityType.Spell03:
                        newPanelConfig.nameText.color = newPanelConfig.pickTextColor;
                        break;
                    case EntityType.Spell04:
                        newPanelConfig.nameText.color = newPanelConfig.foodTextColor;
                        break;
                    case EntityType.Spell05:
                        newPanelConfig.nameText.color = newPanelConfig.rageTextColor;
                        break;
                    case EntityType.Spell06:
                        newPanelConfig.nameText.color = newPanelConfig.healTextColor;
                        break;
                }   
            }
            #endregion

            additionalPanelAnim.Play("UnlockPanel_Change");
            while (additionalPanelAnim.isPlaying)
                yield return null;

            additionalPanelAnim.Play("UnlockPanel_Continuing");
        }

        void UpdateManageNoticeIcon()
        {
            manageNoticeIcon.gameObject.SetActive(false);

            // Tower upgrades take precedence and end the check.
            if (playerDB.TowerUpgradeView.Upgradable)
            {
                // 타워의 업그레이드가 있는지 체크
                manageNoticeIcon.gameObject.SetActive(true);
                return;
            }

            // Cards at level 0 are skipped; only troop cards are checked for upgrades, and the
            // first upgradable one is enough.
            for (int i = 0; i < playerCards.Count; i++)
            {
                if (playerCards[i].Level == 0)
                    continue;

                EntityType entType = playerCards[i].Type;
                EntityCategory category = EntityCategoryTable.Get(entType);
                if (category == EntityCategory.Troop)
                {
                    var upgradeFacade = playerDB.CreateUpgradeFacade(entType);
                    if (upgradeFacade.Upgradable)
                    {
                        manageNoticeIcon.gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the type of the closest 'next unlock' entity
        /// Note that this method only returns something when the number of stars 
        /// is not equal to or greater than the first entity's unlock star number.
        /// </summary>
        /// <param name="totalStarCount">Current total stars the player have</param>
        /// <returns>If a next unlock found, returns the type, otherwise returns EntityType.None</returns>
        EntityType IsThereNextUnlock(int totalStarCount)
        {
            EntityType nextUnlockEntity = EntityType.None;
            // Starts at int.MaxValue so the first candidate always wins.
            int distance = int.MaxValue;    // The distance between totalStarCount and the next unlock star

            int len = playerCards.Count;
            for (int i = 0; i < len; i++)
            {
                EntityType entType = playerCards[i].Type;
                EntityCategory category = EntityCategoryTable.Get(entType);

                LevelUpDataEntry data = LevelUpTable.Instance.Find(entType);
                // Entities already reachable with this star total are skipped; among the rest the
                // one with the smallest positive distance wins, and only if it is still locked.
                if (data.nUnlockStar <= totalStarCount)
                    continue;

                // Set a new distance if found a closer 'next unlock'
                if (data.nUnlockStar - totalStarCount < distance)
                {
                    if (category == EntityCategory.Troop)
                    {
                        var unlockFacade = playerDB.CreateTroopUnlockFacade(entType);
                        if (!unlockFacade.IsUnlocked)
                        {
                            distance = data.nUnlockStar - totalStarCount;
                            nextUnlockEntity = entType;
                        }
                    }
                    else if (category == EntityCategory.Spell)
                    {
                        var unlockFacade = playerDB.CreateSpellUnlockFacade(entType);
                        if (!unlockFacade.IsUnlocked)
                        {
                            distance = data.nUnlockStar - totalStarCount;
                            nextUnlockEntity = entType;
                        }
                    }
                }
            }
            return nextUnlockEntity;
        }

        // 게임저장파일의 정보가 아닌 잠금이 해제된 카드를 리턴
        CardStatus GetUnlockedCardStatus()
        {
            int len = playerCards.Count;
            for (int i = 0; i < len; i++)
            {
                EntityType entType = playerCards[i].Type;
                // Matches the type chosen by IsThereNextUnlock before the clear; returns null when
                // none is found, and the unlock panel is then skipped.
                if (entType == nextUnlcokEntityType)
                {
                    return playerCards[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Unlocks only when the facade reports it as unlockable; returns false for None and for
        /// categories other than Troop and Spell.
        /// </summary>
        bool UnlockIfAvailable(EntityType entType)
        {
            EntityCategory category = EntityCategoryTable.Get(entType);
            if (category == EntityCategory.Troop)
            {
                var unlockFacade = playerDB.CreateTroopUnlockFacade(entType);
                if (unlockFacade.Unlockable)
                    return unlockFacade.Unlock();
            }
            else if (category == EntityCategory.Spell)
            {
                var unlockFacade = playerDB.CreateSpellUnlockFacade(entType);
                if (unlockFacade.Unlockable)
                    return unlockFacade.Unlock();
            }

            return false;
        }
        
        /// <summary>
        /// Updates the star gauge. It calls FillAmount by changing over time.
        /// </summary>
        IEnumerator UpdateGaugeFillAmount()
        {
            // Waits for the first target, which arrives only after the first moving star reaches
            // the gauge.
            while (gauge_targetAmountQueue.Count == 0)
            {
                yield return null;
            }

            SFXServiceLocator.GetService().PlayUI(uiClips.ingame_increasing_gauge, unlock_effect.transform.position);

            float timer = 0;
            float targetAmount = (float)gauge_targetAmountQueue.Dequeue();
            // Runs until the queue is empty after a segment finishes; targets enqueued while a
            // segment is animating are picked up in order.
            while (needToUpdateGaugeFillAmount)
            {
                // t is not clamped, so Lerp (which clamps) holds the target value on the frame
                // where t passes 1.
                float t = timer / gauge_unitFillTime;

                totalStarPanelConfig.starGauge.fillAmount = Mathf.Lerp(gauge_initAmount, targetAmount, t);
                timer += Time.deltaTime;

                // A full gauge resets the start of the next segment to 0, so the following target
                // fills from empty; the sound and effect repeat on every frame fill stays at 1.
                if (totalStarPanelConfig.starGauge.fillAmount >= 1)
                {
                    // Play fullgauge animation and reset
                    gauge_initAmount = 0;
                    SFXServiceLocator.GetService().PlayUI(uiClips.ingame_gauge_full, unlock_effect.transform.position);
                    unlock_effect.SetActive(true);
                }

                // Each queued target takes gauge_unitFillTime seconds, starting from the previous
                // target.
                if (t >= 1)
                {
                    timer = 0;
                    if (gauge_targetAmountQueue.Count > 0)
                    {
                        gauge_initAmount = targetAmount;
                        targetAmount = (float)gauge_targetAmountQueue.Dequeue();
                    }
                    else
                    {
                        needToUpdateGaugeFillAmount = false;
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Animate a star moving from starting point to the destination
        /// </summary>
        IEnumerator UpdateGaugeAfterMovingEffect(int index, int effectOrder)
        {
            string newStarMoveEffectFormat = "NewStarEffect_move0{0}";

            StringBuilder sb = new StringBuilder();
            // Animation clip names are numbered from 1, formatted with a leading 0.
            sb.AppendFormat(newStarMoveEffectFormat, index + 1);
            new_stars_effect[index].SetActive(true);

            // Play a animation and wait until it is done
            var movingAnim = new_stars_effect[index].GetComponent<Animation>();
            movingAnim.Play(sb.ToString());

            SFXServiceLocator.GetService().PlayUI(uiClips.ingame_moving_newStar, new_stars_effect[index].transform.position);

            while (movingAnim.isPlaying)
                yield return null;
            
            // After new star icon reaches the gauge, update the gauge and its description
            new_stars_effect_bang[index].SetActive(true);

            // Explostion effect is played immediately after the new star reaches the 'dest' position
            var bangAnim = new_stars_effect_bang[index].GetComponent<Animation>();
            bangAnim.Play();

            // Only the gauge target is enqueued here; the fill itself is animated by
            // UpdateGaugeFillAmount.
            SFXServiceLocator.GetService().PlayUI(uiClips.ingame_increase_starSum, new_stars_effect_bang[index].transform.position);

            // None means the perfect-clear gauge is in use, so each star advances that gauge
            // instead.
            if (nextUnlcokEntityType != EntityType.None)
            {
                int unlockStarDiff = LevelUpTable.Instance.GetUnlcokStarDiffFromPrev(nextUnlcokEntityType);
                int prevUnlockStar = LevelUpTable.Instance.GetPrevUnlockStar(nextUnlcokEntityType);
                // Gauge fraction covers only the span from the previous unlock to the next one,
                // not the full star count. Example: previous unlock at 10, next at 16 (diff 6), 12
                // stars before the clear, second new star: (12 + 2 - 10) / 6 = 0.667.
                float fillAmount = (float)(prevTotalStarCount + effectOrder - prevUnlockStar) / unlockStarDiff;

                // It is even possible a total starcount is way more high than the next unlock star number after the clear.
                // On this case, we need to move a total star count along with all new_star_effect icons.
                if (fillAmount > 1)
                {
                    EntityType nextUnlockEntityType = IsThereNextUnlock(curTotalStarCount);
                    // Another next_unlock exists, so handle it
                    if (nextUnlockEntityType != EntityType.None)
                    {
                        int unlockStarDiff_another = LevelUpTable.Instance.GetUnlcokStarDiffFromPrev(nextUnlockEntityType);
                        int prevUnlockStar_another = LevelUpTable.Instance.GetPrevUnlockStar(nextUnlockEntityType);
                        fillAmount = (float)(prevTotalStarCount + effectOrder - prevUnlockStar_another) / unlockStarDiff_another;
                        gauge_targetAmountQueue.Enqueue(fillAmount);
                    }
                    else // Update the gauge like a punch clear
                    {
                        UpdateGaugeForPerfectStar(prevTotalStarCount + effectOrder);
                    }
                }
                else if (fillAmount == 1)
                {
                    // This means the new card has been unlocked
                    needToShowNewPanel = true;
                    gauge_targetAmountQueue.Enqueue(fillAmount);
                }
                else
                {
                    gauge_targetAmountQueue.Enqueue(fillAmount);
                }
                    
                // The number shown matches the star count this effect has reached, not the final
                // total.
                totalStarPanelConfig.totalStarNumText.text = (prevTotalStarCount + effectOrder).ToString();
            }
            else // The punch clear is already achieved, so fill the gauge all the way
            {
                // Both branches that fall back to the perfect gauge enqueue a target through
                // UpdateGaugeForPerfectStar, which also sets needToShowCongrats.
                UpdateGaugeForPerfectStar(prevTotalStarCount + effectOrder);
            }
        }

        /// <summary>
        /// Initialize the gauge. It is called when the player already have achieved
        /// all the stars from the entities.
        /// </summary>
        /// <param name="starNum">Total number of stars</param>
        private void InitializeGaugeForPerfectStar(int starNum)
        {
            // Get star
            var punchClearThreshold = StarCounter.Instance.MaxStarCount;

            // Update the text
            UpdatePerfectClearText(punchClearThreshold);

            totalStarPanelConfig.totalStarNumText.text = starNum.ToString();

            // Update gauge
            var lastestUnlockStar = LevelUpTable.Instance.GetLastestUnlockStar();
            punchClearThreshold -= lastestUnlockStar;
            starNum -= lastestUnlockStar;

            // The perfect-clear gauge measures from the latest unlock to the maximum star count.
            // Example: latest unlock 40, maximum 60, 50 stars: (50 - 40) / 20 = 0.5.
            gauge_initAmount = starNum / (float)punchClearThreshold;

            // Below full there is still something to collect, so the panel is shown; at full the
            // player already has every star.
            if (gauge_initAmount < 1f)
                needToShowAdditionalPanel = true;

            totalStarPanelConfig.starGauge.fillAmount = gauge_initAmount;
        }

        /// <summary>
        /// Updates the gauge along with new star effects. It is called when the player
        /// got all available stars from the clear
        /// </summary>
        /// <param name="starNum">Total number of stars</param>
        private void UpdateGaugeForPerfectStar(int starNum)
        {
            // This is same way to update its text
            totalStarPanelConfig.totalStarNumText.text = starNum.ToString();

            var lastestUnlockStar = LevelUpTable.Instance.GetLastestUnlockStar();
            var punchClearThreshold = StarCounter.Instance.MaxStarCount - lastestUnlockStar;

            starNum -= lastestUnlockStar;
            
            // Same span as InitializeGaugeForPerfectStar; reaching 1 marks that every star is now
            // collected.
            float fillAmount = starNum / (float)punchClearThreshold;
            if (fillAmount >= 1)
                needToShowCongrats = true;

            gauge_targetAmountQueue.Enqueue(fillAmount);
        }

        /// <summary>
        /// Animate the result panel for a player win
        /// </summary>
        public override IEnumerator BeginEnter(CombatUIManager mgr)
        {
            OnLanguageChanged(LanguageSelector.Current);

            gameObject.SetActive(true);

            // Taken from the manager before the base enter sequence runs.
            prevTotalStarCount = mgr.PrevTotalStarCount;

            // Hide all ui buttons
            goToManageButton.gameObject.SetActive(false);
            goToWorldMapButton.gameObject.SetActive(false);
            goToNextStageButton.gameObject.SetActive(false);

            // Fetched once and kept across later entries.
            if (playerDB == null 
                && PlayerPersistentDatabase.Instance != null)
            {
                playerDB = PlayerPersistentDatabase.Instance.Model;
            }

            // This is for checking previous star conditions
            playerCards.Clear();
            CardStatus[] troopCards = playerDB.TroopCards;
            CardStatus[] spellCards = playerDB.SpellCards;
            playerCards.AddRange(troopCards);
            playerCards.AddRange(spellCards);

            // Get player's current clear result
            WorldModel world = WorldModel.Instance;
            CombatResult combatResult = world.Result;

            // Mark if the stars have achieved before, so that we do not animate again for them
            if (stars_ghost.Length == 3)
            {
                stars_ghost[0].SetActive(combatResult.Previous_Star1_Condition);
                stars_ghost[1].SetActive(combatResult.Previous_Star2_Condition);
                stars_ghost[2].SetActive(combatResult.Previous_Star3_Condition);
            }

            //
            // Initialize Gauge
            //

            // Find the next unlock entity
            nextUnlcokEntityType = IsThereNextUnlock(prevTotalStarCount);

            // Hidden side quest: if the clear result is still not enough to achieve
            // next unlock, we should manually unlock it
            UnlockIfAvailable(nextUnlcokEntityType);

            // The base sequence runs before the star count is read, so curTotalStarCount reflects
            // the result of this clear.
            yield return StartCoroutine(base.BeginEnter(mgr));

            // Get the previous star count. If the player did the clear successfull,
            // the current star count will be the same with the value we have got here.            
            curTotalStarCount = StarCounter.Instance.GetCurrentCount();
            totalStarPanelConfig.totalStarNumText.text = prevTotalStarCount.ToString();

            if (nextUnlcokEntityType != EntityType.None)
            {
                // Check if there are any entities will be unlocked from this clear
                needToShowAdditionalPanel = true;

                // What we see first by entering the result is the gauge with prev total star number
                int unlockStarDiff = LevelUpTable.Instance.GetUnlcokStarDiffFromPrev(nextUnlcokEntityType);
                int prevUnlockStar = LevelUpTable.Instance.GetPrevUnlockStar(nextUnlcokEntityType);
                // Starting fill uses the star total from before the clear against the span to the
                // next unlock. Example: previous unlock 10, next 16, 12 stars: (12 - 10) / 6 =
                // 0.333.
                gauge_initAmount = (float)(prevTotalStarCount - prevUnlockStar) / unlockStarDiff;
                totalStarPanelConfig.starGauge.fillAmount = gauge_initAmount;

                // Kept so OnLanguageChanged can rebuild the next-unlock text for the same entity.
                savedNextUnlcokEntityType = nextUnlcokEntityType;
                UpdateNextUnlockText(nextUnlcokEntityType);

                for (int i = 0; i < totalStarPanelConfig.cardImages.Length; i++)
                {
                    Image itemImage = totalStarPanelConfig.cardImages[i];
                    EntityTypeHolder entTypeHolder = itemImage.GetComponent<EntityTypeHolder>();
                    if (entTypeHolder.Type == nextUnlcokEntityType)
                    {
                        itemImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        itemImage.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Perform punch clear related initialization
                InitializeGaugeForPerfectStar(prevTotalStarCount);
            }
          
            // Show additional panel, if something will be unlocked
            if (needToShowAdditionalPanel)
            {
                SFXServiceLocator.GetService().PlayUI(uiClips.pop_2d, additionalPanel.transform.position);
                additionalPanel.SetActive(true);
                additionalPanelAnim.Play("UnlockPanel_Show");

                while (additionalPanelAnim.isPlaying)
                    yield return null;
            }

            // Display, highlight and animate stars gained during the clear
            bool star1Condition = SatisfiedStar1Condition();
            if (star1Condition)
            {
                stars_effect[0].SetActive(true);
                var anim = stars_effect[0].GetComponent<Animation>();

                SFXServiceLocator.GetService().PlayUI(StarClip, stars[0].transform.position);

                int frameCount = 0;
                while (anim.isPlaying)
                {
                    frameCount++;

                    // It takes about 23 frames to show a detailed star image. Please refere to the animation in the editor
                    if (frameCount == 23)
                    {
                        stars[0].SetActive(star1Condition);
                        CombatEffectPool.Instance.StarEffectPool.Spawn(stars[0].transform.position);

                        // Play a new star effect as well, if the star has been achieved during the clear
                        if (!combatResult.Previous_Star1_Condition)
                        {
                            new_stars_effect[0].SetActive(true);
                        }
                        stars_desc[0].GetComponent<Image>().sprite = star1_desc_gold;
                    }
                    yield return null;
                }
            }

            bool star2Condition = SatisfiedStar2Condition();
            if (star2Condition)
            {
                stars_effect[1].SetActive(true);
                var anim = stars_effect[1].GetComponent<Animation>();

                SFXServiceLocator.GetService().PlayUI(StarClip, stars[1].transform.position);

                int frameCount = 0;
                while (anim.isPlaying)
                {
                    frameCount++;
                    if (frameCount == 23)
                    {
                        stars[1].SetActive(star2Condition);
                        CombatEffectPool.Instance.StarEffectPool.Spawn(stars[1].transform.position);

                        // Play a new star effect as well, if the star has been achieved during the clear
                        if (!combatResult.Previous_Star2_Condition)
                        {
                            new_stars_effect[1].SetActive(true);
                        }
                        stars_desc[1].GetComponent<Image>().sprite = star2_desc_gold;
                    }
                    yield return null;
                }
            }

            bool star3Condition = SatisfiedStar3Condition();
            if (star3Condition)
            {
                stars_effect[2].SetActive(true);
                var anim = stars_effect[2].GetComponent<Animation>();

                SFXServiceLocator.GetService().PlayUI(StarClip, stars[2].transform.position);

                int frameCount = 0;
                while (anim.isPlaying)
                {
                    frameCount++;
                    if (frameCount == 23)
                    {
                        stars[2].SetActive(star3Condition);
                        CombatEffectPool.Instance.StarEffectPool.Spawn(stars[2].transform.position);

                        // Play a new star effect as well, if the star has been achieved during the clear
                        if (!combatResult.Previous_Star3_Condition)
                        {
                            new_stars_effect[2].SetActive(true);
                        }
                        stars_desc[2].GetComponent<Image>().sprite = star3_desc_gold;
                    }
                    yield return null;
                }
            }

            if (needToShowAdditionalPanel)
            {
                // Play star effect where stars are gained.
                // The effect will start from where it is staying and move to the star above the star gauge
                WaitForSeconds newStarEffectInterval = new WaitForSeconds(0.6f);                  
                int newEffectCount = 0;
           

                for (int i = 0; i < new_stars_effect.Length; i++)
                {
                    // The new-star effect objects activated during the star animations mark which
                    // stars count toward the gauge.
                    if (new_stars_effect[i].activeSelf)
                        newEffectCount++;
                }

                // EachStarFillTime = totalTime / newEffectCount
                gauge_unitFillTime = gauge_totalFillTime / newEffectCount;
                needToUpdateGaugeFillAmount = true;
                // Started before the moving effects so it is already waiting on the queue; it
                // blocks until the first target fill is enqueued.
                Coroutine gaugeFillCoroutine = StartCoroutine(UpdateGaugeFillAmount());

                int effectOrder = 0;
                for (int i = 0; i < new_stars_effect.Length; i++)
                {
                    if (new_stars_effect[i].activeSelf)
                    {
                        effectOrder++;
                        StartCoroutine(UpdateGaugeAfterMovingEffect(i, effectOrder));
                        // Each moving star starts 0.6 seconds after the previous one; effectOrder
                        // is 1-based so the n-th new star adds n to the previous total.
                        yield return newStarEffectInterval;
                    }
                }
           
                // With no new stars nothing is ever enqueued, so the fill coroutine would wait
                // forever; stop it and clear the flag so the wait below ends.
                if (newEffectCount == 0)
                {
                    needToUpdateGaugeFillAmount = false;
                    StopCoroutine(gaugeFillCoroutine);
                }

                // Holds the sequence until the gauge has consumed every queued target.
                while (needToUpdateGaugeFillAmount)
                {
                    yield return null;
                }

                yield return new WaitForSeconds(1.0f);

                // A reached unlock takes precedence over the congrats and info animations.
                if (!needToShowNewPanel)
                {
                    // If a player have filled the gauge to 100 percentages,
                    // show the congralution UI
                    if (needToShowCongrats)
                    {
                        yield return StartCoroutine(ShowCongrats());
                    }
                    // What to show depends on if there is the 'next unlock' or it a vanilla punch clear
                    else if (nextUnlcokEntityType != EntityType.None)
                    {
                        additionalPanelAnim.Play("UnlockPanel_ShowUnlockInfo");
                        while (additionalPanelAnim.isPlaying)
                            yield return null;
                    }
                    else
                    {
                        additionalPanelAnim.Play("UnlockPanel_ShowPerfectInfo");
                        while (additionalPanelAnim.isPlaying)
                            yield return null;
                    }
                }
                else
                {
                    CardStatus unlockedCardStatus = GetUnlockedCardStatus();

                    if (unlockedCardStatus != null)
                    {
                        unlocked_entityType = unlockedCardStatus.Type;
                        yield return StartCoroutine(ShowUnlockPanel(unlockedCardStatus));
                    }
                }
            }
            // Sets proceedTutorial, which controls whether the navigation buttons become usable
            // below.
            yield return StartCoroutine(InitializeForTutorial());

            // Sideeffect of a clear is maybe by opening new cards
            UpdateManageNoticeIcon();

            // Set go to next action buttons
            goToWorldMapButton.gameObject.SetActive(true);
            Animator anim2 = goToWorldMapButton.GetComponent<Animator>();
            Button button = goToWorldMapButton.GetComponent<Button>();
            
            // Each button is kept disabled through its appear animation and enabled 0.1 seconds
            // later.
            button.enabled = false;
            anim2.SetTrigger("Appear");
            SFXServiceLocator.GetService().PlayUI(uiClips.button_2d_appear, button.transform.position);
            yield return new WaitForSeconds(0.1f);
            // During the tutorial the world map and next stage buttons stay disabled; the manage
            // button is always enabled.
            button.enabled = proceedTutorial ? false : true;

            goToManageButton.gameObject.SetActive(true);
            anim2 = goToManageButton.GetComponent<Animator>();
            anim2.SetTrigger("Appear");

            button = goToManageButton.GetComponent<Button>();
            
            button.enabled = false;
            SFXServiceLocator.GetService().PlayUI(uiClips.button_2d_appear, button.transform.position);
            yield return new WaitForSeconds(0.1f);
            button.enabled = true;

            goToNextStageButton.gameObject.SetActive(true);
            anim2 = goToNextStageButton.GetComponent<Animator>();
            anim2.SetTrigger("Appear");
            button = goToNextStageButton.GetComponent<Button>();
            
            button.enabled = false;
            SFXServiceLocator.GetService().PlayUI(uiClips.button_2d_appear, button.transform.position);
            yield return new WaitForSeconds(0.1f);
            button.enabled = proceedTutorial ? false : true;

            // Tells the tutorial system the result animation has finished so it can guide the
            // player.
            if (proceedTutorial == true)
            {
                SystemEventDispatcher.Instance.Dispatch(SystemEventType.Combat_ResultAnimDone);
            }
        }

        protected override IEnumerator InitializeForTutorial()
        {
            Phase[] keys =
            {
                PhaseKeys.ManageTroopInCombat,
                PhaseKeys.ManageSpellInCombat,
            };

            foreach (var key in keys)
            {
                var tutorialModel = TutorialDatabase.Instance.Model;
                var isComplete = tutorialModel.IsPhaseComplete(key);

                if (!isComplete)
                {
                    // Keys are compared by priority rather than by reference.
                    if (key.priority == PhaseKeys.ManageTroopInCombat.priority)
                    {
                        // 로bby提升 튜토리얼은 메인 튜토리얼이므로, 좀 더 강력한 방해를 함. 
                        // 유닛을 획득했을 때, 월드맵 이동 버튼을 막고 로bby提升의 손가락 표시가 계속 나오도록 한다.
                        var worldModel = WorldModel.Instance;
                        // The troop management phase blocks navigation only on tutorial stages.
                        if (worldModel.Result.Key.IsTutorial())
                        {
                            proceedTutorial = true;

                        }
                    }
                    else if (key.priority == PhaseKeys.ManageSpellInCombat.priority)
                    {
                        int spellsEquippedCount = 0;

                        int len = playerCards.Count;
                        for (int i = 0; i < len; i++)
                        {
                            EntityType entType = playerCards[i].Type;
                            EntityCategory category = EntityCategoryTable.Get(entType);
                            if (category == EntityCategory.Spell)
                            {
                                if (playerCards[i].Level > 0)
                                {
                                    ++spellsEquippedCount;
                                }
                            }
                        }

                        // 결과창이므로 3개가 되면 바로 튜토리얼에서 빠져야 하지만, 의도는 죽은 유닛만큼 스펠을 획득하고 확인한 후 이 화면이 나오므로
                        // 3개 미만일 경우라도 튜토리얼 버튼들을 조작하지 못 하도록 막는다.
                        if (spellsEquippedCount >= 3)
                        {
                            proceedTutorial = true;
                        }
                    }
                }

                // 튜토리얼 통행 막기
                if (proceedTutorial == true)
                {
                    var c = goToWorldMapButton.GetComponent<Image>().color;
                    // Blocked buttons are dimmed to 0.2 alpha; their disabled state is set in
                    // BeginEnter.
                    c.a = 0.2f;
                    goToWorldMapButton.GetComponent<Image>().color = c;
                    c = goToNextStageButton.GetComponent<Image>().color;
                    c.a = 0.2f;
                    goToNextStageButton.GetComponent<Image>().color = c;

                    // 유닛 편성으로 가면 잠시 튜토리얼이 아니게 변경한다.
                    goToManageButton.onClick.AddListener(WritePhaseAsFinished);
                    
                    break;
                }
            }
            
            yield break;
        }
    }
}
