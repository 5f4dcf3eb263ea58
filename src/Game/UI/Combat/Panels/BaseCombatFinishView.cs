/*
 * Base for the panels shown when a combat ends. It reads the world model's result to fill in the
 * stage name, play time, gold reward and star conditions. BeginEnter plays the show animation,
 * then counts the gold reward up over one second with a looping sound. Button handlers run
 * coroutines that close the unlock panel if it is open and then the result UI, play the OK sound,
 * and then move through SceneReplacer to the main menu, a retry, or the next stage. The stage name
 * is re-rendered whenever the language changes, and subclasses supply tutorial setup.
 */
using Assets.Game.Entities;
using Assets.Game.Sounds;
using Assets.Game.Stages;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Scenes;
using Assets.Game.Tutorials;

using System.Collections;
using System.Text;
using UnityEngine;
using Assets.Game.Core;
using Zenject;
using TMPro;
using UnityEngine.UI;
using Vexe.Runtime.Types;

using Assets.QuaneRio.M17N;
using Assets.Game.DataSheets;
using Assets.Game.Installers.Sounds;

namespace Assets.Game.UI.Combat.Panels
{
    public abstract class BaseCombatFinishView : InGameView
    {
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Fetched from this object on first access and cached; the assert requires a CanvasGroup
        /// on the same GameObject.
        /// </summary>
        public CanvasGroup CanvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = GetComponent<CanvasGroup>();
                }
                Debug.Assert(_canvasGroup != null, "CanvasGroup require in this object");
                return _canvasGroup;
            }
        }

        public Animation UIAnim;

        public TMP_Text stageNumText;
        public Button goToWorldMapButton;
        public Button goToManageButton;
        public Image manageNoticeIcon;
        public TMP_Text playTimeText;
        public TMP_Text goldRewardText;

        #region Sounds
        [SerializeField]
        AudioClip _starClip;
        [SerializeField]
        AudioClip _newUnitClip;

        protected AudioClip StarClip
        {
            get { return _starClip; }
        }
        protected AudioClip NewUnitClip
        {
            get { return _newUnitClip; }
        }
        protected UIClipAssets uiClips;

        /// <summary>
        /// Both clips come from the injected UIClipAssets, overwriting any values set in the
        /// inspector.
        /// </summary>
        [Inject]
        public void Construct(SoundEffectAssets ses, UIClipAssets uiClips)
        {
            this.uiClips = uiClips;

            _starClip = uiClips.ingame_pop_star;
            _newUnitClip = uiClips.GetClip(UIClipAssets.AudioClipType.ingame_pop_newUnit);
        }
        #endregion

        #region Unity Lifecycle

        void Awake()
        {
            AutoConnect();
            // The event is static, so OnDestroy must unsubscribe or the delegate keeps this
            // destroyed view referenced.
            LanguageSelector.OnLanguageChanged += OnLanguageChanged;
        }

        void OnDestroy()
        {
            LanguageSelector.OnLanguageChanged -= OnLanguageChanged;
        }

        #endregion Unity Lifecycle

        #region Language

        /// <summary>
        /// The shadow label is the TMP_Text on the parent of stageNumText. Both labels get the same
        /// text and font-size delta from the current localization settings, and only the shadow
        /// gets the vertical offset.
        /// </summary>
        protected virtual void OnLanguageChanged(LanguageType lang)
        {
            string stageName = GetStageNumText();

            var finishStageFontType = FontAssetType.Normal;

            var stageNameShadow = stageNumText.transform.parent.GetComponent<TMP_Text>();
            Debug.Assert(stageNameShadow != null);

            if(multiLangText_stageName == null)
            {
                multiLangText_stageName = MultiLanguageText.Create(stageNumText);
            }
            if(multiLangText_stageNameShadow == null)
            {
                multiLangText_stageNameShadow = MultiLanguageText.Create(stageNameShadow);
            }

            var localePitch = LocalizationOffsetSettings.CurrentConfig;
            var originFontSize = localePitch.fontSizeDelta_finishStageName;
            multiLangText_stageName.fontSizeDelta = originFontSize;
            multiLangText_stageNameShadow = MultiLanguageText.Create(stageNameShadow);
            multiLangText_stageNameShadow.fontSizeDelta = originFontSize;
            multiLangText_stageNameShadow.textOffsetY = localePitch.textOffsetY_finishStageName;

            multiLangText_stageName.UpdateText(stageName, finishStageFontType);
            multiLangText_stageNameShadow.UpdateText(stageName, finishStageFontType);
        }

        MultiLanguageText multiLangText_stageName = null;
        MultiLanguageText multiLangText_stageNameShadow = null;
        #endregion

        [Show]
        public virtual void AutoConnect()
        {
            // Expects a descendant named BackgroundImage carrying an Animation; the show and close
            // animations are played on it.
            UIAnim              = transform.FindDeepChild("BackgroundImage").GetComponent<Animation>();
        }


        /// <summary>
        /// Must be set before a transition coroutine runs, since both read its activeSelf before
        /// playing the close animation.
        /// </summary>
        protected GameObject additionalPanel;
        protected Animation additionalPanelAnim;

        public override IEnumerator BeginEnter(CombatUIManager mgr)
        {
            gameObject.SetActive(true);
            var world = WorldModel.Instance;

            int goldReward = world.Result.GoldReward;

            var goldRewardTextShadow = goldRewardText.transform.parent.GetComponent<TMP_Text>();
            // A positive reward starts at +0 for the count-up; otherwise both labels show the
            // localized ingame_no_screw text.
            if (goldReward > 0)
            {
                goldRewardTextShadow.text = goldRewardText.text = "+0";
            }
            else
            {
                const FontAssetType noScrewFontAssetType = FontAssetType.Normal;
                string noScrewResText = LocalizationTable.Instance.Get("ingame_no_screw");
                MultiLanguageTextHelper.UpdateText(goldRewardText, noScrewResText, noScrewFontAssetType);
                MultiLanguageTextHelper.UpdateText(goldRewardTextShadow, noScrewResText, noScrewFontAssetType);
            }
            playTimeText.text = GetPlayTime();

            var result = world.Result;

            if (UIAnim)
            {
                UIAnim.Play("ResultUI_Show");
                while (UIAnim.isPlaying)
                {
                    yield return null;
                }
            }
            
            if(goldReward > 0)
            {
                int goldRewardForAnim = 0;
                float goldRewardAnimTime = 1.0f;
                float goldRewardAnimTimer = 0.0f;
                var sb = new System.Text.StringBuilder();

                var goldSE = SFXServiceLocator.GetService().Play_LoopSfx(uiClips.ingame_increase_money, goldRewardText.transform.position);
                // Counts from 0 to the reward over one second of scaled time. For example, a
                // reward of 1200 halfway through shows +600. At 0 the # format prints no digits,
                // so the label reads just +.
                while(goldRewardAnimTimer < goldRewardAnimTime)
                {
                    sb.Remove(0, sb.Length);

                    var curGoldReward = Mathf.Lerp(0, goldReward, goldRewardAnimTimer / goldRewardAnimTime);
                    goldRewardForAnim = Mathf.RoundToInt(curGoldReward);
                    sb.AppendFormat(goldRewardTextFormat, goldRewardForAnim);
                    goldRewardTextShadow.text = goldRewardText.text = sb.ToString();

                    goldRewardAnimTimer += Time.deltaTime * Time.timeScale;
                    yield return null;
                }
                goldSE.Stop();
                goldSE = null;
            }
            else
            {
                goldRewardText.text = LocalizationTable.Instance.Get("ingame_no_screw");
            }
            // The loop exits before reaching the full value, so the exact reward is written at the
            // end.
            goldRewardTextShadow.text = goldRewardText.text = GetGoldReward();
        }

        public override IEnumerator BeginExit(CombatUIManager mgr)
        {
            yield break;
        }

        /// <summary>
        /// The steps run in order: close the unlock panel if it is open, close the result UI, play
        /// the OK sound, then change scene. The transition never starts before the animations
        /// finish.
        /// </summary>
        private IEnumerator HideUIAndTransitMainMenu(Transform tr, MenuStateType state)
        {
            if(additionalPanel.activeSelf)
            {
                additionalPanelAnim.Play("UnlockPanel_Close");
                while(additionalPanelAnim.isPlaying)
                {
                    yield return null;
                }
            }

            UIAnim.Play("ResultUI_Close");
            while (UIAnim.isPlaying)
            {
                yield return null;
            }

            SFXServiceLocator.GetService().Play_OkButton(tr.position);

            var replacer = SceneReplacer.Instance.CreateFacade();
            replacer.TransitMainMenu(state);
        }

        private IEnumerator HideUIAndTransitCombat(Transform tr, bool goToNext)
        {
            if (additionalPanel.activeSelf)
            {
                additionalPanelAnim.Play("UnlockPanel_Close");
                while (additionalPanelAnim.isPlaying)
                {
                    yield return null;
                }
            }

            UIAnim.Play("ResultUI_Close");
            while (UIAnim.isPlaying)
            {
                yield return null;
            }

            SFXServiceLocator.GetService().Play_OkButton(tr.position);

            var replacer = SceneReplacer.Instance.CreateFacade();
            if(goToNext)
            {
                var world = WorldModel.Instance;
                var lastKey = world.Result.Key;
                var nextKey = GetNextStageKey(lastKey);

                // When the next key equals the finished stage's key, there is no further stage, so
                // the player goes to the root menu instead.
                if (lastKey == nextKey)
                {
                    replacer.TransitMainMenu(MenuStateType.Root);
                }
                else
                {
                    replacer.TransitCombat(nextKey);
                }
            }
            else
            {
                replacer.TransitCombatRetry();
            }
        }

        protected void OnGoToWorldMapClicked(Transform tr)
        {
            StartCoroutine(HideUIAndTransitMainMenu(tr, MenuStateType.Root));
        }

        protected void OnGoToUpgradeClicked(Transform tr)
        {
            StartCoroutine(HideUIAndTransitMainMenu(tr, MenuStateType.Manage));
        }

        protected void OnRetryClicked(Transform tr)
        {
            StartCoroutine(HideUIAndTransitCombat(tr, false));
        }

        protected void OnGotoNextStageClicked(Transform tr)
        {
            StartCoroutine(HideUIAndTransitCombat(tr, true));
        }

        private StageKey GetNextStageKey(StageKey currentStageKey)
        {
            return StageKeyList.WorldStage.GetNextKey(currentStageKey);
        }

        /// <summary>
        /// Joins the localized ingame_stage text, a space and the world stage number; stage 3 gives
        /// that text followed by " 3".
        /// </summary>
        public string GetStageNumText()
        {
            var world = WorldModel.Instance;
            StageKey stageKey = world.Result.Key;
            int worldStageNumber = stageKey.WorldStageNumber;

            string stageText = LocalizationTable.Instance.Get("ingame_stage");
            StringBuilder stageSB = new StringBuilder();
            stageSB.Append(stageText);
            stageSB.Append(" ");
            stageSB.Append(worldStageNumber);
            
            return stageSB.ToString();
        }

        /// <summary>
        /// Truncates the play time to whole seconds and formats it as minutes and zero-padded
        /// seconds; 125.7 gives 2:05. With no world, a fixed literal is returned.
        /// </summary>
        public string GetPlayTime()
        {
            var world = WorldModel.Instance;
            if (world == null)
            {
                return "98:76";
            }

            var results = world.Result;
            var seconds = (int)results.PlayTime;
            var g_minutes = seconds / 60;
            var g_seconds = seconds % 60;
            return string.Format("{0}:{1:00}", g_minutes, g_seconds);
        }

        /// <summary>
        /// The # placeholders add group separators and no leading zeros: 1234567 becomes
        /// +1,234,567.
        /// </summary>
        protected const string goldRewardTextFormat = "+{0:#,###,###}";
        public string GetGoldReward()
        {
            var world = WorldModel.Instance;
            if (world == null)
            {
                return "999,999";
            }

            var results = world.Result;
            int goldReward = results.GoldReward;
            // Zero or negative rewards show the localized ingame_no_screw text instead of a
            // number.
            if (goldReward > 0)
            {
                return string.Format(goldRewardTextFormat, goldReward);
            }
            else
            {
                return LocalizationTable.Instance.Get("ingame_no_screw");
            }
        }

        /// <summary>
        /// Each star check returns false when no world model exists; otherwise it returns the
        /// matching flag from the result.
        /// </summary>
        public bool SatisfiedStar1Condition()
        {
            var world = WorldModel.Instance;
            if (world == null)
            {
                return false;
            }

            var results = world.Result;
            return results.Star_1_Condition;
        }

        public bool SatisfiedStar2Condition()
        {
            var world = WorldModel.Instance;
            if (world == null)
            {
                return false;
            }

            var results = world.Result;
            return results.Star_2_Condition;
        }

        public bool SatisfiedStar3Condition()
        {
            var world = WorldModel.Instance;
            if (world == null)
            {
                return false;
            }

            var results = world.Result;
            return results.Star_3_Condition;
        }

        public override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Turns off only the Button components of the manage and world map buttons; subclasses can
        /// override to cover their own buttons.
        /// </summary>
        protected virtual void DisableAllButtons()
        {
            goToManageButton.enabled = false;
            goToWorldMapButton.enabled = false;
        }

        #region Tutorial
        public Phase TutorialPhase;
        protected bool proceedTutorial = false;

        /// <summary>
        /// Records the phase only when the phase is writable and the tutorial config allows writing
        /// phases.
        /// </summary>
        protected void WritePhaseAsFinished()
        {
            var tutorialModel = TutorialDatabase.Instance.Model;
            var config = TutorialConfig.Instance;
            if (TutorialPhase.writable && config.WritePhase)
            {
                tutorialModel.AddPhase(TutorialPhase);
            }
        }

        protected abstract IEnumerator InitializeForTutorial();
        #endregion
    }
}
