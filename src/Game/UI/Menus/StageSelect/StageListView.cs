/*
 * Drives the stage list panel: keeps its title localized by re-applying text settings on every
 * language change, and shows the total star count from StarCounter. Choosing a stage blocks device
 * and UI input, disables the root menu buttons and plays a sound. A coroutine then plays this
 * panel's close animation, hides the root buttons, waits for their hide length and asks the scene
 * replacer to start combat for that stage. The next, prev and close buttons are exposed to other
 * code through properties.
 */
namespace Assets.Game.UI.Menus.StageSelect
{
    using Assets.QuaneRio.M17N;
    using Assets.QuaneRio.Utils;
    using Assets.Game.DataSheets;
    using Assets.Game.Players;
    using Assets.Game.Sounds;
    using Assets.Game.Stages;
    using Assets.Game.UI.Menus.Root;
    using Assets.Game.UI.Scenes;
    using System.Collections;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Vexe.Runtime.Types;
    using Zenject;

    /// <summary>
    /// The list of world stages.
    /// </summary>
    public class StageListView : BaseBehaviour
    {
        // sprites of normal panel
        [Header("Normal")]
        public Sprite normal_title;
        public Sprite normal_swap;

        [Header("Elements")]
        public Image elem_nextImage;

        public Image elem_prevImage;

        public TMP_Text elem_gearText;

        public TMP_Text elem_titleText;

        public Button elem_closeButton;
        public Button elem_nextButton;
        public Button elem_prevButton;

        [Header("SE (From Zenject)")]
        [SerializeField]
        AudioClip combatClip;

        private Animation anim;

        [Inject]
        public void Construct(UIClipAssets uiClips, DatabaseFacade_History db_history)
        {
            // Only the stage-start clip is kept; PlayerCombatClip plays it.
            this.combatClip = uiClips.button_gameStage;
        }

        [Show]
        public void SetAsNormalPanel ()
        {
            // A white tint with alpha 1 leaves the next and prev images fully opaque and
            // uncoloured.
            SetPrevNextButtonAlphaValue(1.0f);
        }
        
        private void SetPrevNextButtonAlphaValue (float a)
        {
            var alpha = new Color(1, 1, 1, a);
            this.elem_nextImage.color = alpha;
            this.elem_prevImage.color = alpha;
        }

        private MultiLanguageText multiLangText_header;

        void Awake ()
        {
            // anim may be null; TransitCombatAfterCloseAnim then skips the close animation.
            this.anim = this.GetComponent<Animation>();

            LanguageSelector.OnLanguageChanged += OnLanguageChanged;
            // Applied once right away, so the title is localized before any change event fires.
            OnLanguageChanged(LanguageSelector.Current);
        }

        void Start ()
        {
            UpdateTotalStarCount();
        }

        void OnDestroy ()
        {
            // Unsubscribes from the static event so it no longer calls this destroyed view.
            LanguageSelector.OnLanguageChanged -= OnLanguageChanged;
        }

        void OnLanguageChanged (LanguageType lang)
        {
            // The ref field is filled on the first call and reused afterwards, so each language
            // change updates the same MultiLanguageText.
            MultiLanguageText.GetOrCreate(this.elem_titleText, "menu_stage_select", FontAssetType.EntityName, ref multiLangText_header);

            var config = LocalizationOffsetSettings.CurrentConfig;
            multiLangText_header.fontSizeDelta = config.fontSizeDelta_common;
            multiLangText_header.textOffsetY = config.textOffsetY_title;
            multiLangText_header.Refresh();
        }
        
        public Button NextButton { get { return this.elem_nextButton; } }

        public Button PrevButton { get { return this.elem_prevButton; } }

        public Button CloseButton { get { return this.elem_closeButton; } }

        public Vector3 BackButtonPosition { get { return this.elem_closeButton.transform.position; } }

        public void PlayerCombatClip(Transform tr)
        {
            SFXServiceLocator.GetService().PlayUI(combatClip, tr.position);
        }

        public void UpdateTotalStarCount()
        {
            // Skipped when StarCounter has no instance, which leaves the text unchanged.
            if (StarCounter.Instance != null)
            {
                this.elem_gearText.text = StarCounter.Instance.GetCurrentCount().ToString();
            }
        }

        public void OnWorldStageClicked(AbstractStageButton button, int worldNum, int stageNum)
        {
            // Input and the root buttons are blocked first, so no second stage or menu click can
            // start during the transition.
            SceneReplacer.DisableDeviceInput();
            SceneReplacer.DisableUIInput();

            Debug.Assert(MenuManager.Instance != null);
            RootMenuView rootview = MenuManager.Instance.root;
            rootview.DisableButtons();

            PlayerCombatClip(button.transform);

            var key = StageKey.FromWorldStageNum(worldNum, stageNum);
            StartCoroutine(TransitCombatAfterCloseAnim(key));
        }

        private IEnumerator TransitCombatAfterCloseAnim (StageKey key)
        {
            // Without an Animation component the close step is skipped, and the root buttons hide
            // at once.
            if (anim)
            {
                this.anim.Play("StageListView_Close");
                var animPlayTime = anim.GetClip ("StageListView_Close").length;
                yield return new WaitForSeconds(animPlayTime);
            }
            
            RootMenuView rootview = MenuManager.Instance.root;
            rootview.HideButtonAnims();

            float hideAnimLength = rootview.GetButtonHideAnimLength();
            // Waits for the hide length measured from the root buttons (0 if no _Hide clip is
            // found) before the combat load starts; input blocked in OnWorldStageClicked is not
            // re-enabled here.
            yield return new WaitForSeconds(hideAnimLength);

            // ステージへのロードを開始 
            SceneReplaceFacade replacer = SceneReplacer.Instance.CreateFacade();
            replacer.TransitCombat(key);
        }
    }
}
