/*
 * Displays one card piece in the manage menu and reacts to input on it. UpdateVisual reads the
 * player's card status from PlayerPersistentDatabase and, by entityCategory and the given
 * PieceStatus, swaps meshes, base objects, spell sprites, the unlock price and the new and
 * upgradable icons. A click marks a non-tower card as seen, redraws it with the stored status and
 * asks MenuView for the detail view, while hover and select events drive the child animator.
 * Movement goes through the shared targetPos field, either stepped each frame by a caller or
 * driven by the GoToTargetPos coroutine, which turns input off until the piece arrives.
 * SaveTransform records the resting pose that RestoreTransform and GetPanelPosition rely on, so it
 * has to run before either is used.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Vexe.Runtime.Types;
using Assets.Game.Effects;
using Assets.QuaneRio.Utils;
using Assets.Game.Players;
using Assets.Game.Core;
using Assets.Game.Main;
using Assets.Game.UI.Cursors;
using Assets.QuaneRio.UI.Buttons;

namespace Assets.Game.UI.Menus.Manage
{
    public class ManagePiece : BaseBehaviour
    {
        /// <summary>
        /// Key for every database lookup here (card status, upgrade and unlock facades, spell
        /// index) and for the sprite MenuView returns.
        /// </summary>
        public EntityType entityType;
        /// <summary>
        /// Selects the UpdateVisual branch and decides whether OnClick marks the card as seen;
        /// PieceGroup overwrites it with its own category when it builds the piece.
        /// </summary>
        public EntityCategory entityCategory;
        /// <summary>
        /// The three meshes go onto pieceBase's MeshFilter, and only in the spell branch of
        /// UpdateVisual; troop pieces switch between pieceBase and pieceBase_locked instead.
        /// </summary>
        public Mesh OnMesh;
        public Mesh OffMesh;
        public Mesh LockedMesh;
        public ManagePieceEffect Effect;
        /// <summary>
        /// Needed for OnClick's detail view and, in the spell branch, for the spell sprites;
        /// without it the spell images are left as they are.
        /// </summary>
        public ManageMenuView MenuView;

        /// <summary>
        /// ShowDetailEnable gates the whole of OnClick. ButtonAnimEnable gates only the hover and
        /// select animator calls; PlayUpgradeAnimAndEffect ignores it.
        /// </summary>
        public bool ShowDetailEnable = true;
        public bool ButtonAnimEnable = true;

        Transform tr;

        [HeaderAttribute("Children References")]
        [SerializeField]
        GameObject model;
        [SerializeField]
        Animator modelAnimator;
        /// <summary>
        /// Stays null when no model is assigned, which makes PlayUpgradeAnimAndEffect skip the
        /// model trigger.
        /// </summary>
        AnimatorBinder modelAnimatorBinder;
        [SerializeField]
        GameObject pieceBase;
        [SerializeField]
        GameObject pieceBase_locked;
        [SerializeField]
        GameObject unlockPrice;
        [SerializeField]
        SpriteRenderer spellImage;
        /// <summary>
        /// Reused on every frame of PlayTwinkleAnim, so values are set per renderer without
        /// touching the shared materials.
        /// </summary>
        MaterialPropertyBlock spellImage_propBlock;
        MaterialPropertyBlock spellPiece_propBlock;
        [SerializeField]
        SpriteRenderer spellImage_locked;
        [SerializeField]
        Material pieceBaseMat;
        [SerializeField]
        Transform icon_upgradable;
        [SerializeField]
        Transform icon_new;
        [SerializeField]
        ParticleSystem upgradeParticle;
        /// <summary>
        /// When set, its world position is the panel position, and the floating-height rule in
        /// GetPanelPosition is skipped.
        /// </summary>
        [SerializeField]
        Transform panelPosTr;

        Quaternion defaultRotation;

        /// <summary>
        /// Handle of the running GoToTargetPos, kept so SetTargetPos can stop it before it starts
        /// another.
        /// </summary>
        Coroutine goToTargetCoroutine;
        /// <summary>
        /// Resting pose captured by SaveTransform. These values are all zero until then, so
        /// GetPanelPosition and RestoreTransform called before SaveTransform work from the origin.
        /// </summary>
        Vector3 init_position;
        Vector3 init_localPosition;
        Vector3 init_localScale;

        /// <summary>
        /// Last status passed to UpdateVisual, starting as Off; OnClick redraws with it, so only
        /// the icons change.
        /// </summary>
        private PieceStatus status = PieceStatus.Off;

        /// <summary>
        /// Overwritten in Initialize by a deep search for a child named PinchedPos.
        /// </summary>
        public Transform PinchedPos;

        private HoverableButton button;
        private Collider col;
        /// <summary>
        /// Height above the saved position that GetPanelPosition uses when no panelPosTr is set.
        /// </summary>
        [SerializeField]
        private float panelFloatingHeight = 5.5f;

        private UpgradeBarGroup upgradeBarGroup;
        private Animator _animator;
        private AnimatorBinder animatorBinder;

        private bool initialized;
        /// <summary>
        /// Set from outside. PlayTwinkleAnim clears it on its first step, so a caller that checks
        /// it starts one run per request.
        /// </summary>
        public bool NeedTwinkleAnim;
        /// <summary>
        /// Sampled from 0 up to just under 1 over twinklingTime seconds; each sampled value goes to
        /// the shader properties unchanged.
        /// </summary>
        [SerializeField]
        AnimationCurve twinklingAnimCurve;
        [SerializeField]
        float twinklingTime = .25f;
        [SerializeField, Range(0, 1)]
        float twinklingPower = 0.5f;

        /// <summary>
        /// PieceGroup chooses the status from card level and spell slot; each value sets mesh, base
        /// and price visibility in UpdateVisual.
        /// </summary>
        public enum PieceStatus
        {
            On,
            Off,
            Locked,
        }

        public enum TransformEaseType
        {
            Linear,
            EaseIn,
            EaseOut,
        }

        /// <summary>
        /// Turns off the button and the collider together, so the piece neither reacts to hover nor
        /// is hit by physics raycasts while it moves.
        /// </summary>
        public void InputEnable(bool enable)
        {
            button.enabled = enable;
            col.enabled = enable;
        }

        void Awake()
        {
            this.Initialize();
        }

        /// <summary>
        /// Caches components, hooks the hover events, finds the model animator and creates the
        /// property blocks. It has to run before InputEnable, UpdateVisual or the animation
        /// methods, which use the cached button, collider and binders.
        /// </summary>
        public void Initialize()
        {
            // Both Awake and PieceGroup.BeginInitialize call this. The flag makes later calls
            // return at once, so the hover handlers are not subscribed twice.
            if (initialized) return;
            initialized = true;

            tr = GetComponent<Transform>();
            Effect = GetComponent<ManagePieceEffect>();
            defaultRotation = Quaternion.AngleAxis(180, Vector3.up);
            SetupButtonAnim();
            col = GetComponent<Collider>();

            if (model != null)
            {
                // Falls back from the serialized animator to one on the model itself, then to one
                // anywhere below the model, inactive children included.
                if (modelAnimator == null) modelAnimator = model.GetComponent<Animator>();
                if (modelAnimator == null) modelAnimator = model.GetComponentInChildren<Animator>(true);
                modelAnimatorBinder = new AnimatorBinder(modelAnimator);
            }

            // Property blocks are created here only when a spell image is wired; PlayTwinkleAnim
            // writes the image only when spellImage is set.
            if (spellImage)
            {
                spellImage_propBlock = new MaterialPropertyBlock();
                spellPiece_propBlock = new MaterialPropertyBlock();
            }
            PinchedPos = transform.FindDeepChild("PinchedPos");
        }

        void Start()
        {
            // Early lookup only; UpdateVisual looks the bar group up again on every call, so it
            // does not depend on Start having run.
            upgradeBarGroup = GetComponentInChildren<UpgradeBarGroup>();
        }

        /// <summary>
        /// Works only when detail is enabled. It marks the card as seen, refreshes the icons,
        /// raises the piece-clicked event, then opens the detail view for this type.
        /// </summary>
        public void OnClick()
        {
            if (ShowDetailEnable)
            {
                // Tower pieces skip marking the card as seen and the redraw.
                if (entityCategory != EntityCategory.Tower)
                {
                    var pl = PlayerPersistentDatabase.Instance.Model;
                    var cardStatus = pl.GetCardStatus(entityType);
                    // Marking the card seen hides icon_new on the redraw below and, for troops,
                    // lets the upgradable icon show; Dirty flags the player model as changed.
                    cardStatus.NewNotified = true;
                    pl.Dirty = true;

                    UpdateVisual(this.status);
                }

                SystemEventDispatcher.Instance.Dispatch(SystemEventType.MainMenu_Manage_PieceClicked);

                MenuView.ShowDetail(this, entityType);
            }
        }

        private void SetupButtonAnim()
        {
            button = GetComponent<HoverableButton>();
            button.onHoverEnter += PlayHoverAnim;
            button.onHoverExit += StopHoverAnim;

            // First Animator on this object or its active children; hover and select parameters
            // reach it through animatorBinder.
            _animator = GetComponentInChildren<Animator>();
            animatorBinder = new AnimatorBinder(_animator);
        }

        /// <summary>
        /// Fires the model's Select trigger and replays the upgrade particle; it does not check
        /// ButtonAnimEnable.
        /// </summary>
        public void PlayUpgradeAnimAndEffect()
        {
            if (modelAnimatorBinder != null)
            {
                modelAnimatorBinder.SetTrigger("Select");
            }

            if(upgradeParticle)
            {
                // OnEnable and OnDisable deactivate the particle object, so it has to be activated
                // here before Play.
                upgradeParticle.gameObject.SetActive(true);
                upgradeParticle.Play();
            }
        }

        public void PlayHoverAnim()
        {
            if (!ButtonAnimEnable) return;
            animatorBinder.SetBool("Hover", true);
        }

        public void StopHoverAnim()
        {
            if (!ButtonAnimEnable) return;
            animatorBinder.SetBool("Hover", false);
        }

        public void PlaySelectAnim()
        {
            if (!ButtonAnimEnable) return;
            animatorBinder.SetTrigger("Select");
        }

        /// <summary>
        /// Clears Hover as well as firing Deselect, so the hover flag does not stay set after
        /// deselection.
        /// </summary>
        public void StopSelectAnim()
        {
            if (!ButtonAnimEnable) return;
            animatorBinder.SetTrigger("Deselect");
            animatorBinder.SetBool("Hover", false);
        }

        /// <summary>
        /// Fills the child references by name, using Find for direct children and FindDeepChild for
        /// nested ones. The first five are replaced only when the lookup finds something; the two
        /// icons are assigned from the lookup unconditionally.
        /// </summary>
        [Show]
        void AutoConnect()
        {
            if (transform.Find("piece_base_locked"))
            {
                pieceBase_locked = transform.Find("piece_base_locked").gameObject;
            }

            if(transform.FindDeepChild("UnlockPrice"))
            {
                unlockPrice = transform.FindDeepChild("UnlockPrice").gameObject;
            }

            if (transform.Find("SpellImage"))
            {
                spellImage = transform.Find("SpellImage").GetComponent<SpriteRenderer>();
            }

            if (transform.Find("SpellImage_Locked"))
            {
                spellImage_locked = transform.Find("SpellImage_Locked").GetComponent<SpriteRenderer>();
            }

            if (transform.FindDeepChild("UI_Unit_Upgrade"))
            {
                upgradeParticle = transform.FindDeepChild("UI_Unit_Upgrade").GetComponent<ParticleSystem>();
            }

            icon_upgradable = transform.FindDeepChild("Icon_Upgradable");
            icon_new = transform.FindDeepChild("Icon_New");
        }

        /// <summary>
        /// Hiding the particle on enable and on disable keeps an earlier upgrade effect from
        /// showing when the menu opens again; PlayUpgradeAnimAndEffect turns it back on.
        /// </summary>
        private void OnEnable()
        {
            if (upgradeParticle)
            {
                upgradeParticle.gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            if (upgradeParticle)
            {
                upgradeParticle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Stores the status, then redraws by category. Spells swap meshes and sprites, troops swap
        /// whole base objects and the model, and towers only refresh input and the upgradable icon.
        /// Input is re-enabled wherever a status case is drawn, and the upgrade bar is refreshed at
        /// the end for every category.
        /// </summary>
        public void UpdateVisual(PieceStatus status)
        {
            this.status = status;
            var pl = PlayerPersistentDatabase.Instance.Model;
            var cardStatus = pl.GetCardStatus(entityType);

            // The new badge shows until the card is marked seen (NewNotified), which OnClick does.
            if(icon_new)
            {
                icon_new.gameObject.SetActive(!cardStatus.NewNotified);
            }

            if (entityCategory == EntityCategory.Spell)
            {
                var spellUpgradeFacade = pl.CreateUpgradeFacade(entityType);

                if (pieceBase)
                {
                    var meshFilter = pieceBase.GetComponent<MeshFilter>();

                    // Without a MeshFilter on pieceBase the spell branch changes nothing, because
                    // the icons, price, input and sprites are all handled inside this block.
                    if(meshFilter)
                    {
                        var unlockData = pl.CreateSpellUnlockFacade(entityType);

                        if(icon_upgradable)
                        {
                            icon_upgradable.gameObject.SetActive(spellUpgradeFacade.Upgradable);
                        }

                        // Locked is the only spell status that shows the price; On and Off differ
                        // only in their mesh.
                        if (status == PieceStatus.On)
                        {
                            meshFilter.sharedMesh = this.OnMesh;
                            unlockPrice.gameObject.SetActive(false);

                            this.InputEnable(true);
                        }
                        else if (status == PieceStatus.Off)
                        {
                            meshFilter.sharedMesh = this.OffMesh;
                            unlockPrice.gameObject.SetActive(false);
                            this.InputEnable(true);
                        }
                        else if (status == PieceStatus.Locked)
                        {
                            meshFilter.sharedMesh = this.LockedMesh;
                            this.InputEnable(true);

                            unlockPrice.gameObject.SetActive(true);
                            // The price label may be a legacy UI Text or a TextMeshPro text. The
                            // first one found receives the unlock star count; if neither is
                            // present, the label keeps its old text.
                            var UIText = unlockPrice.GetComponent<UnityEngine.UI.Text>();
                            if (UIText)
                            {
                                UIText.text = unlockData.UnlockStar.ToString();
                            }
                            else
                            {
                                var TMPText = unlockPrice.GetComponent<TMPro.TMP_Text>();
                                if (TMPText)
                                {
                                    TMPText.text = unlockData.UnlockStar.ToString();
                                }
                            }
                        }

                        // Locked spells use a separate renderer, so exactly one of the two images
                        // is active afterwards; MenuView picks the sprite by type and status.
                        if (spellImage && spellImage_locked && MenuView)
                        {
                            if (status == PieceStatus.Locked)
                            {
                                spellImage_locked.gameObject.SetActive(true);
                                spellImage.gameObject.SetActive(false);

                                spellImage_locked.sprite = MenuView.GetSpellSprite(entityType, status);
                            }
                            else
                            {
                                spellImage.gameObject.SetActive(true);
                                spellImage_locked.gameObject.SetActive(false);

                                spellImage.sprite = MenuView.GetSpellSprite(entityType, status);
                            }
                        }
                    }
                }
            }
            else if (entityCategory == EntityCategory.Troop)
            {
                // Troop visuals need both base objects; when either is missing, only the icon_new
                // and upgrade bar updates apply.
                var troopUpgradeFacade = pl.CreateUpgradeFacade(entityType);

                if (pieceBase && pieceBase_locked)
                {
                    var unlockFacade = pl.CreateTroopUnlockFacade(entityType);
                    // Locked troops show the locked base and the price, and hide the normal base
                    // and the model.
                    if (status == PieceStatus.Locked)
                    {
                        pieceBase_locked.gameObject.SetActive(true);
                        unlockPrice.gameObject.SetActive(true);
                        pieceBase.gameObject.SetActive(false);

                        if (model != null)
                        {
                            model.gameObject.SetActive(false);
                        }

                        this.InputEnable(true);

                        unlockPrice.gameObject.SetActive(true);
                        var UIText = unlockPrice.GetComponent<UnityEngine.UI.Text>();

                        if (UIText)
                        {
                            UIText.text = unlockFacade.UnlockStar.ToString();
                        }
                        else
                        {
                            var TMPText = unlockPrice.GetComponent<TMPro.TMP_Text>();
                            if (TMPText)
                            {
                                TMPText.text = unlockFacade.UnlockStar.ToString();
                            }
                        }
                    }
                    else
                    {
                        // The upgradable icon shows only when the troop can be upgraded and has
                        // already been seen, so it never appears together with icon_new. For
                        // example, Upgradable true with NewNotified false leaves it hidden while
                        // icon_new shows.
                        if (icon_upgradable)
                        {
                            icon_upgradable.gameObject.SetActive(troopUpgradeFacade.Upgradable);

                            if(!cardStatus.NewNotified)
                            {
                                icon_upgradable.gameObject.SetActive(false);
                            }
                        }

                        pieceBase_locked.gameObject.SetActive(false);
                        unlockPrice.gameObject.SetActive(false);
                        this.InputEnable(true);

                        pieceBase.gameObject.SetActive(true);

                        if (model != null)
                        {
                            model.gameObject.SetActive(true);
                        }
                    }
                }
            }
            else if(entityCategory == EntityCategory.Tower)
            {
                this.InputEnable(true);

                if (icon_upgradable)
                {
                    // Every tower piece reads the same TowerUpgradeView flag, so all of them show
                    // the same upgradable state.
                    icon_upgradable.gameObject.SetActive(pl.TowerUpgradeView.Upgradable);
                }
            }

            // The bar group is pointed at this piece's type before it redraws.
            upgradeBarGroup = GetComponentInChildren<UpgradeBarGroup>();

            if(upgradeBarGroup)
            {
                upgradeBarGroup.Type = this.entityType;
                upgradeBarGroup.UpdateVisual();
            }
        }

        /// <summary>
        /// Searches only the player's SpellCards and returns the first slot that holds this type,
        /// or -1 when the type is absent.
        /// </summary>
        public int GetIndexFromDatabase()
        {
            var pl = PlayerPersistentDatabase.Instance.Model;
            var type = this.entityType;

            for (int i = 0; i < pl.SpellCards.Length; i++)
            {
                if (pl.SpellCards[i].Type == type) return i;
            }

            return -1;
        }

        // for follow cursor or ManageMenu detail view
        public Vector3 GetPanelPosition(bool unlockPanel = false)
        {
            // A dedicated anchor overrides every height rule below.
            if (panelPosTr != null)
            {
                return panelPosTr.position;
            }

            // Otherwise the panel floats above the resting position saved by SaveTransform rather
            // than the current one, so moving the piece does not move the panel.
            var initialPosition = init_position;
            var height = panelFloatingHeight;

            //차단기 언락 창은 카드보다 현저하게 크니까
            //겹치지 않게 카드를 전처리해야한다.. 
            if (unlockPanel)
            {
                // For the larger unlock panel the height drops by 1.5 for troops and 0.7 for
                // spells. With the default 5.5 that gives 4.0 and 4.8, while towers stay at 5.5.
                if (entityCategory == EntityCategory.Troop)
                {
                    height -= 1.5f;
                }
                else if (entityCategory == EntityCategory.Spell)
                {
                    height -= 0.7f;
                }
            }

            var pos = initialPosition + Vector3.up * height;

            return pos;
        }

        /// <summary>
        /// Sets the crane cursor's current position as the target and takes one ease-out step at
        /// speed 1. Each call moves the piece only part of the way, so it has to be called every
        /// frame to follow the cursor.
        /// </summary>
        public void SetTransformAsFollowCursorModel()
        {
            var cursorModel = CraneDevice.Instance;
            targetPos = cursorModel.transform.position;
            this.SetTransformEaseOut(1f);
        }

        /// <summary>
        /// Stopping the previous coroutine first means only one movement runs at a time. The
        /// stopped one never reaches its own re-enable, so the new one disables input again and
        /// re-enables it when it arrives.
        /// </summary>
        public void SetTargetPos(Vector3 target, TransformEaseType type = TransformEaseType.Linear, float speed = 1f)
        {
            targetPos = target;
            if (goToTargetCoroutine != null) StopCoroutine(goToTargetCoroutine);
            goToTargetCoroutine = StartCoroutine(GoToTargetPos(type, speed));
        }

        /// <summary>
        /// Input stays off while moving and comes back once within 0.01 units. EaseIn has no
        /// easing and places the piece at the target at once.
        /// </summary>
        IEnumerator GoToTargetPos(TransformEaseType type = TransformEaseType.Linear, float speed = 1.0f)
        {
            InputEnable(false);
            // Distances are compared squared: 0.01 units becomes 0.0001, so an offset of length
            // 0.005 (squared 0.000025) ends the loop without a square root.
            float closeDistance = 0.01f;
            Vector3 offset = targetPos - this.transform.position;

            // The target is the shared field, so a SetTransformAsFollowCursorModel call during the
            // move redirects this loop without restarting it.
            while (offset.sqrMagnitude > (closeDistance * closeDistance))
            {
                if (type == TransformEaseType.Linear)
                {
                    SetTransformLinearly(speed);
                }
                else if (type == TransformEaseType.EaseOut)
                {
                    SetTransformEaseOut(speed);
                }
                else
                {
                    this.transform.position = targetPos;
                }

                yield return null;
                // Measured again after the frame's step, so the exit test sees the new position.
                offset = targetPos - this.transform.position;
            }

            InputEnable(true);
        }

        /// <summary>
        /// Shared target for the coroutine and the per-frame step methods. A target of exactly
        /// Vector3.zero counts as unset: both step methods then return without moving.
        /// </summary>
        Vector3 targetPos = Vector3.zero;
        public void SetTransformEaseOut(float speed = 1.0f)
        {
            if (targetPos == Vector3.zero) return;

            // Frame-rate independent decay: each frame multiplies the remaining distance by
            // 0.001^(deltaTime*speed), so after one second at speed 1 only 0.1% remains at any
            // frame rate. At 60 fps alpha is about 0.891, which closes roughly 11% of the gap per
            // frame.
            float alpha = Mathf.Pow(0.001f, Time.deltaTime * speed);
            this.transform.position = this.transform.position * alpha + targetPos * (1f - alpha);
        }

        public void SetTransformLinearly(float speed = 1.0f)
        {
            if (targetPos == Vector3.zero) return;

            // Blends with alpha = deltaTime*speed kept on the current position. At 60 fps and
            // speed 1, alpha is about 0.017, so the piece keeps 1.7% of its position and takes
            // 98.3% of the target, closing nearly the whole gap in one frame.
            float alpha = Time.deltaTime * speed;
            this.transform.position = this.transform.position * alpha + targetPos * (1f - alpha);
        }

        /// <summary>
        /// Records world position, local position and scale. PieceGroup calls it after it parents
        /// and places the piece, and again after it moves spell pieces to their database slots.
        /// </summary>
        public void SaveTransform()
        {
            init_position = this.transform.position;
            init_localPosition = this.transform.localPosition;
            init_localScale = this.transform.localScale;
        }

        /// <summary>
        /// Local position is written after world position, so if the parent has moved since
        /// SaveTransform, the saved local position wins.
        /// </summary>
        public void RestoreTransform()
        {
            this.transform.position = init_position;
            this.transform.localPosition = init_localPosition;
            this.transform.localScale = init_localScale;
        }

        public Vector3 GetInitialPosition()
        {
            return init_position;
        }

        public Vector3 GetInitialLocalPosition()
        {
            return init_localPosition;
        }

        /// <summary>
        /// Runs for twinklingTime seconds as a coroutine the caller starts. Each frame it writes
        /// one curve value to the base renderer's _factor and, when a spell image was wired at
        /// Initialize, to the image's _TwinkleValue.
        /// </summary>
        public IEnumerator PlayTwinkleAnim()
        {
            NeedTwinkleAnim = false;

            // pieceBase must be set. The property block is created here when Initialize did not
            // make one, which is the case for pieces without a spell image.
            var pieceRenderer = pieceBase.GetComponent<Renderer>();
            if (spellPiece_propBlock == null) spellPiece_propBlock = new MaterialPropertyBlock();
            float timer = 0.0f;
            while (timer < twinklingTime)
            {
                // t runs from 0 toward 1; with twinklingTime 0.25, t is 0.4 after 0.1 seconds. The
                // loop ends before t reaches 1, so the value from the last frame inside the time
                // stays on the renderers.
                float t = timer / twinklingTime;
                float twinkleValue = twinklingAnimCurve.Evaluate(t);

                // Reading the block first keeps any other properties already set on the renderer
                // when _factor changes.
                pieceRenderer.GetPropertyBlock(spellPiece_propBlock);
                spellPiece_propBlock.SetFloat("_factor", twinkleValue);
                pieceRenderer.SetPropertyBlock(spellPiece_propBlock);

                if (!(spellImage_propBlock is null))
                {
                    spellImage.GetPropertyBlock(spellImage_propBlock);
                    spellImage_propBlock.SetFloat("_TwinkleValue", twinkleValue);
                    spellImage.SetPropertyBlock(spellImage_propBlock);
                }

                timer += Time.deltaTime;
                yield return null;
            }
        }
    }
}
