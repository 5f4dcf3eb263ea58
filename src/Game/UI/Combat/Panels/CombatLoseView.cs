/*
 * Runs the defeat screen. After the base finish sequence, it shows a hint panel, then reveals the
 * world map, manage and retry buttons one at a time, each with a sound and a short delay. The hint
 * comes from a per-stage table. If that is empty, it falls back to one randomly chosen generic
 * hint whose index is cached, so every refresh shows the same text. BeginEnter must rebuild the
 * card list before InitializeForTutorial runs, because both the tutorial check and the manage
 * notice icon read it. While a tutorial phase is in progress, only the manage button is enabled
 * after the reveal, and finishing the reveal dispatches Combat_ResultAnimDone.
 */
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.Utils;
using Assets.Game.DataSheets;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Sounds;
using Assets.Game.Stages;
using Assets.Game.Tutorials;
using Assets.Game.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Combat.Panels
{
    public class CombatLoseView : BaseCombatFinishView
    {
        public GameObject infoPanel;
        Animation infoPanelAnim;
        public TMP_Text infoText;
        [Header("Elements")]
        public Button retryButton;

        /// <summary>
        /// The player's troop and spell cards, refilled on every BeginEnter and read by
        /// UpdateManageNoticeIcon and InitializeForTutorial.
        /// </summary>
        List<CardStatus> playerCards = new List<CardStatus>();
        PlayerPersistentModel playerDB;

        MultiLanguageText multiLangText_info;

        /// <summary>
        /// Localization keys for generic defeat hints, used only when the stage has no hint of its
        /// own in the requested language.
        /// </summary>
        string[] infoContents = new string[] {
            "lose_hint_01",
            "lose_hint_02",
            "lose_hint_03",
            "lose_hint_04",
            "lose_hint_05",
            "lose_hint_06",
        };

        /// <summary>
        /// Index into infoContents chosen on the first fallback, where -1 means none has been
        /// chosen yet. Nothing in this class resets it, so later defeats shown by the same instance
        /// reuse the same hint.
        /// </summary>
        int picked_infoContentIndex = -1;


        public override void AutoConnect()
        {
            base.AutoConnect();

            infoPanel = transform.FindDeepChild("InfoPanel").gameObject;
            infoPanelAnim = infoPanel.GetComponent<Animation>();

            // Points the base class's additional panel fields at the info panel, so whatever the
            // base class does with additionalPanel applies here; BeginEnter also takes the pop
            // sound's position from it.
            additionalPanel = infoPanel;
            additionalPanelAnim = infoPanelAnim;
        }

        protected override void OnLanguageChanged(LanguageType lang)
        {
            base.OnLanguageChanged(lang);

            // The wrapper is created once and reused on later language changes.
            if (multiLangText_info == null)
            {
                multiLangText_info = MultiLanguageText.Create(infoText);
            }

            var offsetSettings = LocalizationOffsetSettings.CurrentConfig;
            multiLangText_info.fontSizeDelta = offsetSettings.fontSizeDelta_common;

            var result = WorldModel.Instance.Result;
            // Uses the key of the stage whose result is stored, so the hint matches the stage just
            // lost.
            multiLangText_info.UpdateText(GetInfoContent(result.Key, lang), FontAssetType.Normal);
        }

        string GetInfoContent(StageKey key, LanguageType lang)
        {
            MultiLanguageString mls = StageHintTable.Instance.Get(key.StageName);

            string result = mls[lang];

            // An empty string for this language means the stage has no dedicated hint, so a
            // generic one is used instead.
            if (result != string.Empty)
            {
                return result;
            }


            // Random.Range with int bounds excludes the upper bound, so with six keys it yields 0
            // to 5; for example, 3 selects "lose_hint_04".
            if (picked_infoContentIndex < 0)
            {
                picked_infoContentIndex = 
                    UnityEngine.Random.Range(0, infoContents.Length);
            }

            string loseHintK = infoContents[picked_infoContentIndex];

            mls =
                LocalizationTable.Instance.GetMultiLang(loseHintK);

            result = mls[lang];
            return result;
        }

        public override IEnumerator BeginEnter(CombatUIManager mgr)
        {
            // 언어 재설정
            OnLanguageChanged(LanguageSelector.Current);


            // All three buttons start hidden and are revealed one by one at the end of this
            // sequence.
            gameObject.SetActive(true);
            goToManageButton.gameObject.SetActive(false);
            goToWorldMapButton.gameObject.SetActive(false);
            retryButton.gameObject.SetActive(false);

            // 패배메세지
            yield return StartCoroutine(base.BeginEnter(mgr));

            #region Cache 몇가지 DB.

            // The persistent model is looked up once and kept for later entries.
            if (playerDB == null)
            {
                if (PlayerPersistentDatabase.Instance != null)
                {
                    playerDB = PlayerPersistentDatabase.Instance.Model;
                }
            }
            // Clearing first keeps repeated entries from accumulating duplicate cards.
            playerCards.Clear();
            CardStatus[] troopCards = playerDB.TroopCards;
            CardStatus[] spellCards = playerDB.SpellCards;
            playerCards.AddRange(troopCards);
            playerCards.AddRange(spellCards);
            #endregion

            //Tutorial Check and treat in case of LoseView activated.
            yield return StartCoroutine(InitializeForTutorial());

            var result = WorldModel.Instance.Result;
            // Sets the hint again after the tutorial check; picked_infoContentIndex keeps it
            // identical to the text set on entry.
            MultiLanguageTextHelper.UpdateText(infoText, GetInfoContent(result.Key, LanguageSelector.Current), FontAssetType.Normal);

            SFXServiceLocator.GetService().PlayUI(uiClips.pop_2d, additionalPanel.transform.position);
            infoPanel.SetActive(true);
            infoPanelAnim.Play("UnlockPanel_Show");
            // Polls once per frame until the show animation ends, before any button appears.
            while (infoPanelAnim.isPlaying)
            {
                yield return null;
            }

            UpdateManageNoticeIcon();

            // 돌아가기 버튼
            goToWorldMapButton.gameObject.SetActive(true);
            Animator anim_goToWorld = goToWorldMapButton.GetComponent<Animator>();
            anim_goToWorld.SetTrigger("Appear");
            Button btn_goToWorld = goToWorldMapButton.GetComponent<Button>();
            // Each button stays disabled during its 0.1 second appear delay, so it cannot be
            // pressed mid-animation.
            btn_goToWorld.enabled = false;

            SFXServiceLocator.GetService().PlayUI(uiClips.button_2d_appear, btn_goToWorld.transform.position);

            yield return new WaitForSeconds(0.1f);

            // During a tutorial the world map button stays disabled, leaving the manage button as
            // the way forward.
            btn_goToWorld.enabled = !proceedTutorial;

            // 병력 강화 버튼
            goToManageButton.gameObject.SetActive(true);
            Animator anim_goToManage = goToManageButton.GetComponent<Animator>();
            anim_goToManage.SetTrigger("Appear");
            Button btn_goToManage = goToManageButton.GetComponent<Button>();
            btn_goToManage.enabled = false;

            SFXServiceLocator.GetService().PlayUI(uiClips.button_2d_appear, btn_goToManage.transform.position);

            yield return new WaitForSeconds(0.1f);

            // The manage button is enabled whether or not a tutorial is running.
            btn_goToManage.enabled = true;

            // 재도전하기 버튼.
            retryButton.gameObject.SetActive(true);
            Animator anim_retry = retryButton.GetComponent<Animator>();
            anim_retry.SetTrigger("Appear");
            Button btn_retry = retryButton.GetComponent<Button>();
            btn_retry.enabled = false;

            SFXServiceLocator.GetService().PlayUI(uiClips.button_2d_appear, btn_retry.transform.position);

            yield return new WaitForSeconds(0.1f);

            btn_retry.enabled = !proceedTutorial;

            // Waits for the retry button's animator transition, so the tutorial event fires only
            // after the last button has appeared.
            yield return new WaitForAnimTransition(anim_retry);


            if (proceedTutorial)
            {
                SystemEventDispatcher.Instance.Dispatch(SystemEventType.Combat_ResultAnimDone);
            }
        }

        #region Tutorial

        /// <summary>
        /// Shows the notice when the tower can be upgraded. Otherwise it scans cards with Level !=
        /// 0 and shows the notice for the first upgradable troop. Spell cards never turn it on.
        /// </summary>
        void UpdateManageNoticeIcon()
        {
            manageNoticeIcon.gameObject.SetActive(false);

            if (playerDB.TowerUpgradeView.Upgradable)
            {
                manageNoticeIcon.gameObject.SetActive(true);
                return;
            }

            for (int i = 0; i < playerCards.Count; ++i)
            {
                if (playerCards[i].Level != 0)
                {
                    EntityType type = playerCards[i].Type;
                    EntityCategory category = EntityCategoryTable.Get(type);

                    if (category == EntityCategory.Troop)
                    {
                        PlayerUpgradeFacade troopCard = playerDB.CreateUpgradeFacade(type);

                        if (troopCard.Upgradable)
                        {
                            manageNoticeIcon.gameObject.SetActive(true);
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        public override void Initialize(CombatUIManager mgr)
        {
            if (retryButton != null) {
                // Each handler calls DisableAllButtons first, then passes the pressed button's
                // transform to the matching click handler.
                retryButton.onClick.AddListener(() =>
                {
                    DisableAllButtons();

                    OnRetryClicked(retryButton.transform);
                });
            }


            if (goToWorldMapButton != null) {
                goToWorldMapButton.onClick.AddListener(() =>
                {
                    DisableAllButtons();

                    OnGoToWorldMapClicked(goToWorldMapButton.transform);
                });
            }


            if (goToManageButton != null) {
                goToManageButton.onClick.AddListener(() =>
                {
                    DisableAllButtons();

                    OnGoToUpgradeClicked(goToManageButton.transform);
                });
            }

            // The info panel starts hidden; BeginEnter shows it after the base finish sequence.
            infoPanel.SetActive(false);
        }


        /// <summary>
        /// Extends the base behaviour to the retry button, which this view declares itself.
        /// </summary>
        protected override void DisableAllButtons()
        {
            base.DisableAllButtons();

            retryButton.enabled = false;
        }

        /// <summary>
        /// Checks the two in-combat manage phases in order and sets proceedTutorial for the first
        /// incomplete one whose condition holds. The troop phase needs a tutorial stage; the spell
        /// phase needs at least three spell cards with Level above zero. An incomplete troop phase
        /// on a normal stage does not end the loop, so the spell phase is still checked.
        /// </summary>
        protected override IEnumerator InitializeForTutorial()
        {
            var tutorialDB = TutorialDatabase.Instance.Model;
            Phase[] phases = new Phase[] { PhaseKeys.ManageTroopInCombat, PhaseKeys.ManageSpellInCombat };
            
            foreach (var phase in phases)
            {
                bool isPhaseComplete = tutorialDB.IsPhaseComplete(phase);
                if (isPhaseComplete == false)
                {
                    // Phases are matched by their priority value, not by reference.
                    if (phase.priority == PhaseKeys.ManageTroopInCombat.priority)
                    {
                        var worldDB = WorldModel.Instance;
                        if (worldDB.Result.Key.IsTutorial()) 
                        {
                            proceedTutorial = true;
                        }
                    }
                    else if (phase.priority == PhaseKeys.ManageSpellInCombat.priority)
                    {
                        // Counts playerCards, which BeginEnter fills before this coroutine runs.
                        int unlockedSpellCount = 0;
                        foreach (var it in playerCards)
                        {
                            EntityType type = it.Type;
                            EntityCategory category = EntityCategoryTable.Get(type);

                            if (category == EntityCategory.Spell
                                && it.Level > 0)
                            {
                                unlockedSpellCount++;
                            }
                        }

                        // For example, spell cards at levels 2, 0, 1 and 4 give a count of 3,
                        // which starts the phase.
                        if (unlockedSpellCount >= 3)
                        {
                            proceedTutorial = true;
                        }
                    }
                }

                if (proceedTutorial) 
                {
                    // Fades the world map and retry buttons to 20% alpha, and makes a click on the
                    // manage button record the phase as finished.
                    Color btnColor = goToWorldMapButton.GetComponent<Image>().color;
                    btnColor.a = 0.2f;
                    goToWorldMapButton.GetComponent<Image>().color = btnColor;

                    btnColor = retryButton.GetComponent<Image>().color;
                    btnColor.a = 0.2f;
                    retryButton.GetComponent<Image>().color = btnColor;

                    goToManageButton.onClick.AddListener(WritePhaseAsFinished);
                    break;
                }
            }
            yield break;
        }
    }
}
