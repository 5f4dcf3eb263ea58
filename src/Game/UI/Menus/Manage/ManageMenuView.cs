/*
 * Runs the manage menu, where tower, troop and spell pieces are shown, inspected through floating
 * detail panels, and reordered by press-and-hold dragging of spell pieces. Zenject calls Construct
 * first to fill the tables. Construct then starts a staged coroutine that builds the detail views
 * and piece groups and sets the constructed flag that BeginEnter waits on. While the view is
 * enabled, a per-frame Tick reads the submit button and routes presses to selection animations,
 * clicks, or the OnDragStart, OnDragMove and OnDragFinish sequence, which swaps spell order in the
 * persistent model during the drag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using TMPro;

using Assets.QuaneRio;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Buttons;
using Assets.QuaneRio.UI.Devices;
using Assets.QuaneRio.Utils;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Cameras;
using Assets.Game.Util;
using Assets.Game.Core;
using Assets.Game.Main;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Sounds;

namespace Assets.Game.UI.Menus.Manage
{
    public class ManageMenuView : AbstractMenuView
    {
        #region Fields & Properties

        #region Fixed Field
        public HoverableButton backButton = null;
        /// <summary>
        /// The three groups are initialized in order by BeginConstruct. Only spellPieceGroup takes
        /// part in dragging; the tower and troop groups just have their input switched off while a
        /// spell is held.
        /// </summary>
        public PieceGroup towerPieceGroup = null;
        public PieceGroup troopPieceGroup = null;
        public PieceGroup spellPieceGroup = null;
        /// <summary>
        /// Reused buffer filled by camRaycast.FindAnyUI. Callers read only element 0, and only
        /// after FindAnyUI reports a hit.
        /// </summary>
        private List<SimpleRaycastResult> raycastResults = new List<SimpleRaycastResult>();
        #endregion // Fixed Field

        #region Common
        /// <summary>
        /// Seconds of unscaled time the submit button must stay held before Tick tries OnDragStart.
        /// The check is a strict greater-than.
        /// </summary>
        public float HoldTime = 1.0f;
        private ManagePiece _pinchedPiece;
        private Coroutine tickCoroutine;
        private IPointingRaycast camRaycast;
        /// <summary>
        /// Maps each entity type to its piece. BeginConstruct fills it from all three groups, and
        /// ShowDetailView and UpdateDetailViewPositions index it by type without checks.
        /// </summary>
        private EntityDictionary<ManagePiece> pieceTable = new EntityDictionary<ManagePiece>();
        private TinyDictionary<EntityType, AbstractDetailView> detailViewTable = new TinyDictionary<EntityType, AbstractDetailView>(ObralinUtils.EnumComparer<EntityType>.Instance);
        /// <summary>
        /// Working copy of spell slot indices. OnDragStart rebuilds it from the database, and
        /// OnDragMove swaps entries in place so it tracks the order now held by the model.
        /// </summary>
        private EntityDictionary<int> pieceTypeToIndex = new EntityDictionary<int>();

        /// <summary>
        /// Last piece the held spell was swapped with during the current drag. A non-null value at
        /// finish means at least one swap happened, so the slot positions must be re-saved.
        /// </summary>
        private ManagePiece pieceToSwap;
        /// <summary>
        /// Types of model.SpellCards[0] and [1] as they were when the drag began. Used at finish to
        /// detect whether that leading pair changed.
        /// </summary>
        private List<EntityType> prevActivatedSpell = new List<EntityType>();
        /// <summary>
        /// Slot index of the held piece at drag start. A different index at finish raises the
        /// swapped event.
        /// </summary>
        private int prevPinchedPieceIndex = -1;
        /// <summary>
        /// Set by the swap-spell tutorial event. While true, OnDragStart refuses every spell except
        /// Spell02.
        /// </summary>
        private bool isSwapSpellTutorial = false;

        public ManagePiece PinchedPiece
        {
            // Assigning a non-null piece plays the pick-up clip at that piece's position.
            // Assigning null is silent.
            set
            {
                _pinchedPiece = value;
                if (_pinchedPiece != null)
                {
                    var position = _pinchedPiece.transform.position;
                    var clip = spellPickedClip;
                    SFXServiceLocator.GetService().PlayUI(clip, position);                    
                }
            }
            get { return _pinchedPiece; }
        }

        private void Start()
        {
            camRaycast = SharedPointingRaycast.Instance;

            if (camRaycast == null)
            {
                Debug.Assert(false, "cannot find camera raycast");
            }
        }

        private void OnEnable()
        {
            // The handle is kept so that OnDisable stops exactly this coroutine. Ticking therefore
            // runs only while the view is enabled.
            tickCoroutine = StartCoroutine(BeginTick());
            SystemEventDispatcher.Instance.OnSystemEvent += OnSystemEvent;
        }

        private void OnDisable()
        {
            if (tickCoroutine != null)
            {
                StopCoroutine(tickCoroutine);
            }

            var dispatcher = SystemEventDispatcher.Instance;

            // The boolean check skips unsubscribing when the dispatcher is no longer available
            // during teardown.
            if (dispatcher)
            {
                dispatcher.OnSystemEvent -= OnSystemEvent;
            }
        }

        /// <summary>
        /// Wait covers both idle and pre-hold time. Drag is entered only after OnDragStart returns
        /// true, and is left on release, on menu exit, or when OnDragMove reports nothing pinched.
        /// </summary>
        enum DragState
        {
            Wait,
            Drag,            
        }
       
        IEnumerator BeginTick()
        {
            // Skips the frame in which the coroutine starts, so the first Tick runs on the
            // following frame.
            yield return null;

            while (true)
            {
                Tick();
                yield return null;
            }
        }

        #endregion // Common

        #endregion // Fields & Properties

        #region Piece Drag

        /// <summary>
        /// Tries to pick up a spell piece. It needs the pointing device in its GUI state, a
        /// selected object with a ManagePiece, the spell category and a non-zero card level; during
        /// the tutorial the piece must also be Spell02. Returning false leaves Tick in Wait, so the
        /// attempt is retried on the next held frame.
        /// </summary>
        bool OnDragStart(PointingDevice pointing, CraneDevice crane)
        {
            if (pointing.CurrentStateType != PointingStateType.Gui)
            {
                return false;
            }

            var state = pointing.CurrentState as PointingState_GUI;
            var go = state.Selected;

            if (go == null)
            {
                return false;
            }

            var piece = go.GetComponent<ManagePiece>();

            if (piece == null)
            {
                return false;
            }

            if (piece.entityCategory != EntityCategory.Spell)
            {
                return false;
            }

            var model = PlayerPersistentDatabase.Instance.Model;
            var level = model.SpellView.GetCardStatus(piece.entityType).Level;

            if (level == 0)
            {
                return false;
            }

            if (isSwapSpellTutorial && piece.entityType != EntityType.Spell02)
            {
                return false;
            }

            // Closing the panels first also clears SelectedPiece, so no detail window stays open
            // over a moving piece. The held piece's own input is off while the crane carries it.
            HideDetailViews();
            PinchedPiece = piece;
            PinchedPiece.InputEnable(false);
            crane.Pinch(piece.transform, piece.PinchedPos);
            var position = PinchedPiece.transform.position;

            var clip = spellPickedClip;
            SFXServiceLocator.GetService().PlayUI(clip, position);

            // Snapshot for this drag: the types of the first two spell cards and every spell
            // piece's slot as read from the database. Only two cards are recorded because the
            // finish logic compares exactly that pair.
            pieceTypeToIndex.Clear();
            prevActivatedSpell.Clear();

            for (var i = 0; i < 2; i++)
            {
                prevActivatedSpell.Add(model.SpellCards[i].Type);
            }

            for (var i = 0; i < spellPieceGroup.Pieces.Length; ++i)
            {
                var p = spellPieceGroup.Pieces[i];
                var index = p.GetIndexFromDatabase();
                pieceTypeToIndex[p.entityType] = index;

                // prevPinchedPieceIndex is written only when the held piece is found in the spell
                // group.
                if (p == PinchedPiece)
                {
                    prevPinchedPieceIndex = index;
                }
            }

            // Tower and troop input stays off until OnDragFinish turns it back on.
            troopPieceGroup.DisableAllInput();
            towerPieceGroup.DisableAllInput();

            return true;
        }

        /// <summary>
        /// Called on every held frame while dragging. It keeps the held piece under the cursor and
        /// swaps it with any other unlocked spell piece under the pointer. It returns false only
        /// when nothing is pinched, which makes Tick drop back to Wait.
        /// </summary>
        bool OnDragMove(PointingDevice pointing, CraneDevice crane)
        {
            if (PinchedPiece != null)
            {
                PinchedPiece.SetTransformAsFollowCursorModel();

                var hit = camRaycast.FindAnyUI(ref raycastResults);
                GameObject rayHit = null;

                if (hit)
                {
                    rayHit = raycastResults[0].gameObject;
                }


                if (rayHit != null)
                {
                    // Hits that are not pieces, not spells or still locked all return true. The
                    // drag continues, just without a swap.
                    var piece = rayHit.GetComponent<ManagePiece>();

                    if (piece == null)
                    {
                        return true;
                    }

                    if (piece.entityCategory != EntityCategory.Spell)
                    {
                        return true;
                    }

                    var model = PlayerPersistentDatabase.Instance.Model;
                    var level = model.SpellView.GetCardStatus(piece.entityType).Level;

                    if (level <= 0)
                    {
                        return true;
                    }

                    // Example: the held piece sits in slot 3 and the pointer is over the piece in
                    // slot 0. The model swaps the two types, the table then maps the held piece to
                    // 0 and the hovered piece to 3, and the hovered piece eases to slot 3's world
                    // position.
                    if (piece != PinchedPiece)
                    {                        
                        pieceToSwap = piece;
                        var clip = spellSwappedClip;

                        SFXServiceLocator.GetService().PlayUI(clip, pieceToSwap.transform.position);

                        model.SpellView.Swap(pieceToSwap.entityType, PinchedPiece.entityType);

                        var index1 = pieceTypeToIndex[pieceToSwap.entityType];
                        var index2 = pieceTypeToIndex[PinchedPiece.entityType];                        

                        pieceTypeToIndex[pieceToSwap.entityType] = index2;
                        pieceTypeToIndex[PinchedPiece.entityType] = index1;

                        var gotoIndex = pieceTypeToIndex[pieceToSwap.entityType];
                        var gotoPos = spellPieceGroup.MakeWorldPosition(gotoIndex);
                        pieceToSwap.SetTargetPos(gotoPos, ManagePiece.TransformEaseType.EaseOut, 5f);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Ends a drag. If any swap happened it commits slot positions and plays feedback. It then
        /// returns unlocked spell pieces to their positions, raises the swapped event if the held
        /// piece changed slot, releases the crane and restores input. Returns false only when
        /// nothing is pinched.
        /// </summary>
        bool OnDragFinish(PointingDevice pointing, CraneDevice crane)
        {
            if (PinchedPiece == null)
            {
                return false;
            }

            var model = PlayerPersistentDatabase.Instance.Model;

            if (pieceToSwap != null)
            {
                // Pieces other than the held one snap to their final slots and are saved there.
                // The held piece has its slot saved but is put back at the drop point, so its
                // later ease starts from where it was released.
                foreach (var managePiece in spellPieceGroup.Pieces)
                {
                    var gotoIndex = pieceTypeToIndex[managePiece.entityType];

                    if (managePiece != PinchedPiece)
                    {
                        managePiece.transform.position = spellPieceGroup.MakeWorldPosition(gotoIndex);
                        managePiece.SaveTransform();
                        continue;                        
                    }

                    var dragPos = managePiece.transform.position;
                    var backPos = spellPieceGroup.MakeWorldPosition(gotoIndex);

                    managePiece.transform.position = backPos;
                    managePiece.SaveTransform();
                    managePiece.transform.position = dragPos;
                }

                // True when the unordered pair of the first two spell cards differs from the pair
                // captured at drag start. Example: {A,B} becoming {B,A} is false and plays no
                // clip; {A,B} becoming {A,C} is true.
                bool isActiveSpellSet = !((prevActivatedSpell[0] == model.SpellCards[0].Type && prevActivatedSpell[1] == model.SpellCards[1].Type) ||
                    (prevActivatedSpell[0] == model.SpellCards[1].Type && prevActivatedSpell[1] == model.SpellCards[0].Type));


                if (isActiveSpellSet)
                {
                    SFXServiceLocator.GetService().PlayUI(spellActivatedClip, pieceToSwap.transform.position);
                }

                spellPieceGroup.UpdatePiecesVisual();
            }

            // Only unlocked pieces move back. A piece in slot 0 or 1 twinkles only if its type was
            // not in the leading pair before the drag, so reordering within that pair produces no
            // twinkle.
            foreach (var managePiece in spellPieceGroup.Pieces)
            {
                var level = model.SpellView.GetCardStatus(managePiece.entityType).Level;

                if (level > 0)
                {
                    var index = pieceTypeToIndex[managePiece.entityType];

                    if (index < 2)
                    {
                        managePiece.NeedTwinkleAnim = true;
                        for (int i = 0; i < prevActivatedSpell.Count; i++)
                        {
                            if (managePiece.entityType == prevActivatedSpell[i])
                            {
                                managePiece.NeedTwinkleAnim = false;
                                break;
                            }
                        }
                        if (managePiece.NeedTwinkleAnim)
                        {
                            StartCoroutine(managePiece.PlayTwinkleAnim());
                        }
                        
                    }

                    // Runs even when no swap happened, which is what carries a dropped piece back
                    // from the cursor.
                    managePiece.SetTargetPos(managePiece.GetInitialPosition(), ManagePiece.TransformEaseType.EaseOut, 1f);
                }
            }

            // This compares against the slot captured at drag start rather than checking
            // pieceToSwap. A drag that swaps and then swaps back therefore restores the same index
            // and raises no event.
            var pinchedPieceIndex = pieceTypeToIndex[PinchedPiece.entityType];
            
            if (prevPinchedPieceIndex != pinchedPieceIndex)
            {
                SystemEventDispatcher.Instance.Dispatch(SystemEventType.MainMenu_Manage_SpellPieceSwapped);
                // Only spell panels are repositioned, because only spell pieces change slots.
                UpdateDetailViewPositions();
            }
             
            PinchedPiece.InputEnable(true);
            PinchedPiece = null;
            // Clearing pieceToSwap means the next drag starts with no pending commit. Setting
            // PinchedPiece to null plays no sound.
            pieceToSwap = null;
            crane.Unpinch();

            // The crane's material is refreshed from the database after the drag may have changed
            // the model.
            crane.Renderer.UpdateMaterialByDatabase();
            troopPieceGroup.EnableAllInput();
            towerPieceGroup.EnableAllInput();

            return true;
        }

        #endregion // Piece Drag

        #region Piece Handling

        /// <summary>
        /// Tick state. holdTimer accumulates unscaled seconds since the press, dragState follows
        /// the drag lifecycle, and animPiece is the piece whose select animation started on press.
        /// </summary>
        float holdTimer = 0.0f;
        DragState dragState = DragState.Wait;
        ManagePiece animPiece = null;

        /// <summary>
        /// Polls the submit button once per frame, checking down, then hold, then up. On press it
        /// resets the timer and starts the select animation of the piece under the pointer,
        /// skipping the selected piece. On release it stops that animation and either finishes a
        /// drag or clicks the piece under the pointer.
        /// </summary>
        void Tick()
        {
            var crane = CraneDevice.Instance;
            var pointing = PointingDevice.Instance;            
            var submit = Assets.QuaneRio.UI.Devices.DeviceSubmitButton.Instance;

            if (submit.IsDown())
            {
                holdTimer = 0f;
                var hit = camRaycast.FindAnyUI(ref raycastResults);

                if (hit)
                {
                    var rayHit = raycastResults[0].gameObject;                    
                    var piece = rayHit.GetComponent<ManagePiece>();

                    if (piece == null)
                    {
                        return;
                    }

                    if (piece == SelectedPiece)
                    {
                        return;
                    }

                    animPiece = piece;
                    piece.PlaySelectAnim();
                }
                
                return;
            }

            if (submit.IsHold())
            {
                if (dragState == DragState.Drag)
                {
                    var handled = OnDragMove(pointing, crane);

                    if (handled)
                    {                        
                        return;
                    }
                }
                else if (dragState == DragState.Wait)
                {
                    // Once the timer passes HoldTime it stops growing, and OnDragStart is retried
                    // on every held frame until it succeeds. Example: with HoldTime 1.0 at 60
                    // frames per second, the first attempt comes after a little over 60 held
                    // frames.
                    if (holdTimer > HoldTime)
                    {
                        var handled = OnDragStart(pointing, crane);

                        if (handled)
                        {
                            dragState = DragState.Drag;
                        } 
                    }
                    else
                    {
                        holdTimer += UnityEngine.Time.unscaledDeltaTime;
                    }

                    return;
                }

                // Reached only when OnDragMove returned false because nothing is pinched, so the
                // state falls back to Wait.
                dragState = DragState.Wait;
                return;     
            }

            if (submit.IsUp())
            {
                if (animPiece != null)
                {
                    animPiece.StopSelectAnim();
                    animPiece = null;
                }

                var hit = camRaycast.FindAnyUI(ref raycastResults);
                GameObject rayHit = null;

                if (hit)
                {
                    rayHit = raycastResults[0].gameObject;
                }

                // A release that ends a drag never also counts as a click.
                if (dragState == DragState.Drag)
                {
                    var handled = OnDragFinish(pointing, crane);
                    dragState = DragState.Wait;
                }
                else
                {                    
                    CheckAndClickPiece(rayHit);
                }

                dragState = DragState.Wait;
                return;
            }   
        }

        /// <summary>
        /// Clicks the piece on the given object. Null objects, objects without a ManagePiece and
        /// the currently selected piece are ignored.
        /// </summary>
        void CheckAndClickPiece(GameObject obj)
        {
            if (obj != null)
            {
                var piece = obj.GetComponent<ManagePiece>();

                if (piece == null)
                {
                    return;
                }

                if (piece == SelectedPiece)
                {
                    return;
                }

                piece.OnClick();
            }   
        }

        #endregion // Piece Handling

        #region Piece and DetailView Representation Table
        /// <summary>
        /// Both lookup tables are filled in BeginConstruct, so these lookups belong after
        /// construction has finished.
        /// </summary>
        public AbstractDetailView GetDetailView(EntityType t)
        {
            return detailViewTable[t];      
        }

        public ManagePiece GetManagePiece(EntityType entType)
        {
            return pieceTable[entType];      
        }
        #endregion // Piece and DetailView Representation Table

        #region Spell Image Handling

        private EntityDictionary<Sprite> spellSpriteActiveTable = new EntityDictionary<Sprite>();
        private EntityDictionary<Sprite> spellSpriteInactiveTable = new EntityDictionary<Sprite>();
        private EntityDictionary<Sprite> spellSpriteLockedTable = new EntityDictionary<Sprite>();

        /// <summary>
        /// Returns the sprite matching the piece status. Returns null for non-spell types and for
        /// any status other than On, Off or Locked.
        /// </summary>
        public Sprite GetSpellSprite(EntityType entType, ManagePiece.PieceStatus status)
        {
            var category = EntityCategoryTable.Get(entType);

            if (category != EntityCategory.Spell)
            {
                return null;
            }

            if (status == ManagePiece.PieceStatus.On)
            {
                return spellSpriteActiveTable[entType];
            }
            else if (status == ManagePiece.PieceStatus.Off)
            {
                return spellSpriteInactiveTable[entType];
            }
            else if (status == ManagePiece.PieceStatus.Locked)
            {
                return spellSpriteLockedTable[entType];
            }

            return null;
        }

        /// <summary>
        /// Fills the three spell sprite tables from the injected settings. Does nothing if
        /// Construct has not stored the settings yet.
        /// </summary>
        private void InitializeSpellSpriteTable()
        {
            if (manageMenuViewSettings == null)
            {
                return;
            }

            spellSpriteActiveTable[EntityType.Spell01] = manageMenuViewSettings.spell01_active;
            spellSpriteActiveTable[EntityType.Spell02] = manageMenuViewSettings.spell02_active;
            spellSpriteActiveTable[EntityType.Spell03] = manageMenuViewSettings.spell03_active;
            spellSpriteActiveTable[EntityType.Spell04] = manageMenuViewSettings.spell04_active;
            spellSpriteActiveTable[EntityType.Spell05] = manageMenuViewSettings.spell05_active;
            spellSpriteActiveTable[EntityType.Spell06] = manageMenuViewSettings.spell06_active;

            spellSpriteInactiveTable[EntityType.Spell01] = manageMenuViewSettings.spell01_inactive;
            spellSpriteInactiveTable[EntityType.Spell02] = manageMenuViewSettings.spell02_inactive;
            spellSpriteInactiveTable[EntityType.Spell03] = manageMenuViewSettings.spell03_inactive;
            spellSpriteInactiveTable[EntityType.Spell04] = manageMenuViewSettings.spell04_inactive;
            spellSpriteInactiveTable[EntityType.Spell05] = manageMenuViewSettings.spell05_inactive;
            spellSpriteInactiveTable[EntityType.Spell06] = manageMenuViewSettings.spell06_inactive;

            spellSpriteLockedTable[EntityType.Spell01] = manageMenuViewSettings.spell01_inactive;
            spellSpriteLockedTable[EntityType.Spell02] = manageMenuViewSettings.spell02_locked;
            spellSpriteLockedTable[EntityType.Spell03] = manageMenuViewSettings.spell03_locked;
            spellSpriteLockedTable[EntityType.Spell04] = manageMenuViewSettings.spell04_locked;
            spellSpriteLockedTable[EntityType.Spell05] = manageMenuViewSettings.spell05_locked;
            spellSpriteLockedTable[EntityType.Spell06] = manageMenuViewSettings.spell06_locked;
        }
        #endregion // Spell Image Handling      

        #region Construction
        /// <summary>
        /// Info icons per entity type, filled in Construct. All six spell types share one icon.
        /// </summary>
        public Dictionary<EntityType, Sprite> InfoIconDic = new Dictionary<EntityType, Sprite>();
        public Vector3 PieceFloatingOffset = new Vector3(0f, 0.1f, 0f);
        public GameObject CurrentMoney;
        public GameObject CurrentGear;

        public Sprite UpgradeButton_Enable;
        public Sprite UpgradeButton_Disable;
        public Sprite UpgradeButton_MaxLevel;
        public Sprite UnlockButton_Enable;
        public Sprite UnlockButton_Disable;
        public AudioClip spellSwappedClip;
        public AudioClip spellPickedClip;
        public AudioClip spellActivatedClip;

        private AbstractDetailView unlockDetailView = null;
        private ManageMenuViewSettings manageMenuViewSettings = null;        

        /// <summary>
        /// Zenject injection point. Besides clips, icons and sprites, it writes stat bounds into
        /// the shared settings object. The spell radius comes from Spell02 at level 1, troop
        /// maximum health and damage from troop types at level 8, and troop minimums at level 1.
        /// Attack speeds are copied raw from the entries without the calculator, and the explicit
        /// casts throw if the factory returns another calculator type.
        /// </summary>
        [Inject]
        public void Construct(DiContainer container, ManageMenuViewSettings settings, UIClipAssets clips)
        {
            spellPickedClip = clips.skill_picked;
            spellActivatedClip = clips.skill_activated;
            spellSwappedClip = clips.skill_moving;

            manageMenuViewSettings = settings;
            InfoIconDic[EntityType.Tower01] = manageMenuViewSettings.info_icon_tower;
            InfoIconDic[EntityType.TroopBase01] = manageMenuViewSettings.info_icon_unit01;
            InfoIconDic[EntityType.TroopBase02] = manageMenuViewSettings.info_icon_unit02;
            InfoIconDic[EntityType.TroopBase03] = manageMenuViewSettings.info_icon_unit03;
            InfoIconDic[EntityType.TroopBase04] = manageMenuViewSettings.info_icon_unit04;
            InfoIconDic[EntityType.TroopBase05] = manageMenuViewSettings.info_icon_unit05;
            InfoIconDic[EntityType.TroopBase06] = manageMenuViewSettings.info_icon_unit06;

            InfoIconDic[EntityType.Spell01] = manageMenuViewSettings.info_icon_spell;
            InfoIconDic[EntityType.Spell02] = manageMenuViewSettings.info_icon_spell;
            InfoIconDic[EntityType.Spell03] = manageMenuViewSettings.info_icon_spell;
            InfoIconDic[EntityType.Spell04] = manageMenuViewSettings.info_icon_spell;
            InfoIconDic[EntityType.Spell05] = manageMenuViewSettings.info_icon_spell;
            InfoIconDic[EntityType.Spell06] = manageMenuViewSettings.info_icon_spell;

            {
                var calc = (RatioBasedLevelCalculator) LevelCalculatorFactory.Get(EntityType.Spell02);
                var e = EntityEntryAccessorFactory.Instance.Get(EntityType.Spell02);
                manageMenuViewSettings.Spell_MaxEffectRadius = calc.CalcStatus(1, e.AttackRangeScaled);
            }

            {
                var level = 8;
                var calc = (RatioBasedLevelCalculator)LevelCalculatorFactory.Get(EntityType.TroopBase06);
                var e = EntityEntryAccessorFactory.Instance.Get(EntityType.TroopBase06);
                manageMenuViewSettings.Troop_MaxHealth = calc.CalcStatus(level, e.Health);

                e = EntityEntryAccessorFactory.Instance.Get(EntityType.TroopBase02);
                manageMenuViewSettings.Troop_MaxAttackSpeed = e.HitSpeedMilliseconds;

                calc = (RatioBasedLevelCalculator)LevelCalculatorFactory.Get(EntityType.TroopBase04);
                e = EntityEntryAccessorFactory.Instance.Get(EntityType.TroopBase04);
                manageMenuViewSettings.Troop_MaxAttackDamage =  calc.CalcStatus(level, e.Damage);
            }

            {
                var level = 1;
                var calc = (RatioBasedLevelCalculator)LevelCalculatorFactory.Get(EntityType.TroopBase02);
                var e = EntityEntryAccessorFactory.Instance.Get(EntityType.TroopBase02);
                manageMenuViewSettings.Troop_MinHealth = calc.CalcStatus(level, e.Health);

                e = EntityEntryAccessorFactory.Instance.Get(EntityType.TroopBase03);
                manageMenuViewSettings.Troop_MinAttackSpeed = e.HitSpeedMilliseconds;

                calc = (RatioBasedLevelCalculator)LevelCalculatorFactory.Get(EntityType.TroopBase03);
                e = EntityEntryAccessorFactory.Instance.Get(EntityType.TroopBase03);
                manageMenuViewSettings.Troop_MinAttackDamage =  calc.CalcStatus(level, e.Damage);
            }

            InitializeSpellSpriteTable();
            // Goes through the setter, which plays no sound for null.
            PinchedPiece = null;

            // The rest of construction waits for the end of the frame and runs on CoroutineRunner,
            // so it does not depend on this component being active.
            CoroutineRunner.Instance.StartCoroutine(BeginDelayedConstruct(container));
        }
        /// <summary>
        /// Set only at the end of BeginConstruct; BeginEnter polls it.
        /// </summary>
        private bool constructed = false;

        IEnumerator BeginDelayedConstruct(DiContainer container)
        {
            yield return new WaitForEndOfFrame();
            yield return BeginConstruct(container);            
        }

        /// <summary>
        /// Builds the detail views and piece tables over several frames, yielding after each
        /// resolve to spread the work out. Every tower and troop type gets a view, and the six
        /// spell views are mapped to types looked up by name. After the piece groups initialize,
        /// each entity type gets a billboard parent placed at its piece's panel position.
        /// </summary>
        IEnumerator BeginConstruct(DiContainer container)
        {

            unlockDetailView =  container.TryResolve<UnlockDetailView>();
            // Starts with entity type None. ShowDetailView retargets it through SetEntityType
            // whenever a locked card is opened.
            unlockDetailView.Initialize(this, EntityType.None);
            unlockDetailView.gameObject.SetActive(false);
            unlockDetailView.transform.SetParent(transform);

            foreach (var t in EntityTypeExtensions.PlayerTowerUnitTypes)           			
            {
                detailViewTable[t] = container.TryResolve<TowerDetailView>();
                yield return null;
            }

            foreach (var t in EntityTypeExtensions.PlayerTroopUnitTypes)           			
            {
                detailViewTable[t] = container.TryResolve<TroopDetailView>();
                yield return null;
            }

            // Two area-attack views are resolved separately, one for the fireball type and one for
            // the type named Arrows.
            var fireballView = container.TryResolve<SpellDetailView_AreaAttack>();
            yield return null;

            var lightningView = container.TryResolve<SpellDetailView_AreaAttack>();
            yield return null;

            var healView = container.TryResolve<SpellDetailView_Heal>();
            yield return null;

            var rageView = container.TryResolve<SpellDetailView_Rage>();
            yield return null;

            var foodView = container.TryResolve<SpellDetailView_Food>();
            yield return null;

            var pickView = container.TryResolve<SpellDetailView_Pick>();
            yield return null;

            var fireballType = NameEntityTypeTable.Instance["Fireball"];
            var lightningType = NameEntityTypeTable.Instance["Arrows"];
            var pickType = NameEntityTypeTable.Instance["Pick"];
            var foodType = NameEntityTypeTable.Instance["Food"];
            var rageType = NameEntityTypeTable.Instance["Rage"];
            var healType = NameEntityTypeTable.Instance["Heal"];

            detailViewTable[fireballType] = fireballView;
            detailViewTable[lightningType] = lightningView;
            detailViewTable[pickType] = pickView;
            detailViewTable[foodType] = foodView;
            detailViewTable[rageType] = rageView;
            detailViewTable[healType] = healView;

            // Every mapped view is initialized with its own type and stays hidden until it is
            // opened.
            foreach (var t in detailViewTable.Keys)
            {
                var dv = detailViewTable[t];
                dv.Initialize(this, t);
                dv.gameObject.SetActive(false);
            }

            var pieceGroups = new [] { towerPieceGroup, troopPieceGroup, spellPieceGroup };

            // Groups initialize one after another, each finishing before the next begins.
            foreach (var pieceGroup in pieceGroups)
            {
                yield return pieceGroup.BeginInitialize();
            }

            foreach (var pieceGroup in pieceGroups)
            {
                foreach (var managePiece in pieceGroup.Pieces)
                {
                    pieceTable[managePiece.entityType] = managePiece;
                    managePiece.MenuView = this;                    
                }
            }

            var entitytypelist = new List<EntityType>();
            entitytypelist.AddRange(EntityTypeExtensions.PlayerTowerUnitTypes);
            entitytypelist.AddRange(EntityTypeExtensions.PlayerTroopUnitTypes);
            entitytypelist.AddRange(EntityTypeExtensions.SpellUnitTypes);

       
            // Every tower, troop and spell type must have both a detail view and a piece by this
            // point, because the indexers are used without checks. The parent sits beside the
            // piece under the same transform parent and is rotated by the billboard, so the view
            // itself keeps a zero local offset.
            foreach (var enttype in entitytypelist)
            {
                var detailView = detailViewTable[enttype];
                var piece = pieceTable[enttype];
                var go = new GameObject(string.Format("DetailView_{0}_Panel_Parent", enttype));

                go.transform.position = piece.GetPanelPosition(false);
                go.transform.SetParent(piece.transform.parent);
                var headingBillboard = go.AddComponent<HeadingBillboard>();
                headingBillboard.RoatitonSpeed = 3f;

                detailView.transform.SetParent(go.transform);
                detailView.transform.localPosition = Vector3.zero;
                detailView.name = string.Format("DetailView_{0}", enttype);
                yield return null;
            }

            // Repeated from Initialize because the views built here may not exist when Initialize
            // runs. Whichever call comes last with a UIManager connects them.
            ConnectDetailViewAndUIManager(UIMgr);
            constructed = true;
        }

        void ConnectDetailViewAndUIManager(UIManager uimgr)
        {
            if (uimgr == null)
            {
                return;
            }

            if (unlockDetailView != null)
            {
                unlockDetailView.SetUIManager(uimgr);
            }

            foreach (var dv in detailViewTable.Values)
            {
                dv.SetUIManager(uimgr);
            }
        }

        void UpdateDetailViewPositions()
        {
            var entitytypelist = new List<EntityType>();
            entitytypelist.AddRange(EntityTypeExtensions.SpellUnitTypes);

            foreach (var enttype in entitytypelist)
            {
                var detailView = detailViewTable[enttype];
                var piece = pieceTable[enttype];
                var parent = detailView.transform.parent;

                parent.position = piece.GetPanelPosition(false);
            }
        }

        /// <summary>
        /// Restores the button animation on the selected piece before clearing it, then closes the
        /// unlock view and every detail view.
        /// </summary>
        void HideDetailViews()
        {
            if (SelectedPiece != null)
            {
                SelectedPiece.ButtonAnimEnable = true;
                SelectedPiece = null;
            }

            unlockDetailView.CloseWindow();

            foreach (var dv in detailViewTable.Values)
            {
                dv.CloseWindow();            
            }
        }

        /// <summary>
        /// Registers the menu as a modeless entry at the current stack depth, then waits for
        /// construction before touching any pieces. Spell pieces are snapped to the slots stored in
        /// the database, so the menu shows the saved order.
        /// </summary>
        public override IEnumerator BeginEnter(MenuManager mgr)
        {
            RegisterActiveObject(transform);
            UIMgr.AddModaless(this, mgr.StackCount);

            while (!constructed)
            {
                yield return null;
            }

            HideDetailViews();

            foreach (var p in spellPieceGroup.Pieces)
            {
                var setIndex = p.GetIndexFromDatabase();                
                p.transform.position = spellPieceGroup.MakeWorldPosition(setIndex);
            }

            UpdatePieceGroupVisual();
            UpdateCurrentResourceDisplay();
            yield break;
        }

        /// <summary>
        /// Finishing a drag in progress here commits its swaps, restores tower and troop input and
        /// releases the crane before the menu hides.
        /// </summary>
        public override IEnumerator BeginExit(MenuManager mgr)
        {
            if (dragState == DragState.Drag)
            {
                var crane = CraneDevice.Instance;
                var pointing = PointingDevice.Instance;                 
                var handled = OnDragFinish(pointing, crane);
                dragState = DragState.Wait;                
            }

            DisableManualActiveObjects();
            UIMgr.RemoveModaless(this);

            HideDetailViews();
            yield break;
        }

        public void UpdatePieceGroupVisual()
        {
            towerPieceGroup.UpdatePiecesVisual();
            troopPieceGroup.UpdatePiecesVisual();
            spellPieceGroup.UpdatePiecesVisual();
        }

        #endregion // Construction  

        #region Button Event
        /// <summary>
        /// Raises the back event, pops the current menu state and plays the back clip at the
        /// button's position.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            SystemEventDispatcher.Instance.Dispatch(SystemEventType.MainMenu_Manage_BackButtonPressed);
            MenuMgr.PopCurrentState();
            MenuMgr.PlayBackButtonClip(backButton.transform.position);
            return false;
        }


        public void BackButton_HoverOnCallback()
        {
            var anim = backButton.GetComponentInChildren<Animator>(true);

            if (anim)
            {
                anim.SetBool("Hover", true);
            }
        }

        public void BackButton_HoverOffCallback()
        {
            var anim = backButton.GetComponentInChildren<Animator>(true);

            if (anim)
            {
                anim.SetBool("Hover", false);
            }
        }

        /// <summary>
        /// The back action runs only when the button has an Animator among its children, inactive
        /// children included.
        /// </summary>
        public void BackButton_OnClickCallback()
        {
            var anim = backButton.GetComponentInChildren<Animator>(true);

            if (anim)
            {
                anim.SetTrigger("Select");
                OnBackButtonPressed();
            }
        }

        /// <summary>
        /// Hooks up the back button callbacks when the button is assigned, and connects any detail
        /// views already built.
        /// </summary>
        public override void Initialize(UIManager uimgr, MenuManager mgr)
        {
            base.Initialize(uimgr, mgr);

            if (backButton != null)
            {
                backButton.onClick += BackButton_OnClickCallback;
                backButton.onHoverEnter += BackButton_HoverOnCallback;
                backButton.onHoverExit += BackButton_HoverOffCallback;
            }

            ConnectDetailViewAndUIManager(UIMgr);
        }

        /// <summary>
        /// During the swap tutorial, tower and troop input is off and only the first three spell
        /// pieces get input. OnDragFinish dispatches MainMenu_Manage_SpellPieceSwapped itself when
        /// the held piece changes slot, which ends the tutorial state here.
        /// </summary>
        private void OnSystemEvent(SystemEvent evt)
        {
            switch (evt.evt)
            {
                case SystemEventType.MainMenu_Manage_SwapSpellTutorialStarted:
                    isSwapSpellTutorial = true;
                    towerPieceGroup.DisableAllInput();
                    troopPieceGroup.DisableAllInput();
                    spellPieceGroup.GetPiece(EntityType.Spell01).InputEnable(true);
                    spellPieceGroup.GetPiece(EntityType.Spell02).InputEnable(true);
                    spellPieceGroup.GetPiece(EntityType.Spell03).InputEnable(true);
                    break;

                case SystemEventType.MainMenu_Manage_SpellPieceSwapped:
                    isSwapSpellTutorial = false;
                    towerPieceGroup.EnableAllInput();
                    troopPieceGroup.EnableAllInput();
                    break;
            }
        }
        #endregion // Button Event

        #region Detail View Handling
        public void CloseDetailView()
        {
            HideDetailViews();
        }

        /// <summary>
        /// Piece whose detail view is open; HideDetailViews clears it.
        /// </summary>
        public ManagePiece SelectedPiece { get; private set; }

        /// <summary>
        /// SelectedPiece is set after ShowDetailView because that call closes all views and clears
        /// any earlier selection.
        /// </summary>
        public void ShowDetail(ManagePiece piece, EntityType entType)
        {
            ShowDetailView(entType);
            SelectedPiece = piece;
            SelectedPiece.ButtonAnimEnable = false;
        }

        /// <summary>
        /// Locked cards (level 0) use the shared unlock view, which is moved under this type's
        /// panel parent and placed with GetPanelPosition(true). Unlocked cards use their own view,
        /// placed with GetPanelPosition(false). Closing all views also closes the one about to
        /// open, which is then refreshed with the card level and reopened.
        /// </summary>
        void ShowDetailView(EntityType entityType)
        {
            var model = PlayerPersistentDatabase.Instance.Model;
            var status = model.GetCardStatus(entityType);
            var detailView = GetDetailView(entityType);
            var parent = detailView.transform.parent;
            var cat = EntityCategoryTable.Get(entityType);

            if (status.Level == 0)
            {
                detailView = this.unlockDetailView;

                var unlockDetailView = detailView as UnlockDetailView;
                unlockDetailView.SetEntityType(entityType);

                this.unlockDetailView.transform.SetParent(parent);
                parent.position = pieceTable[entityType].GetPanelPosition(true);
            }

            else
            {
                parent.position = pieceTable[entityType].GetPanelPosition(false);
            }

            if (detailView)
            {
                HideDetailViews();
                detailView.RefreshNormalView(status.Level);
                detailView.OpenWindow();
            }
        }

        /// <summary>
        /// Shows the money from the persistent model, and shows the star counter's count in the
        /// element named CurrentGear.
        /// </summary>
        public void UpdateCurrentResourceDisplay()
        {
            var nStar = StarCounter.Instance.GetCurrentCount();
            var nMoney = PlayerPersistentDatabase.Instance.Model.Money;
            dLogFormat("Current Money={0}, Gear={1}", nMoney, nStar);
            CurrentMoney.GetComponentInChildren<TMP_Text>(true).text = nMoney.ToString();
            CurrentGear.GetComponentInChildren<TMP_Text>(true).text = nStar.ToString();
        }
        #endregion // Detail View Handling    
    }
}
