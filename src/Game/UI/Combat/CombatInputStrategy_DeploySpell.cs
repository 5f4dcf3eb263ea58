/*
 * Implements the spell-deploy strategy. On injection it builds, for each spell in the player's
 * deck with a nonzero level, a waiting piece placed on a grid and a matching hidden deploy piece,
 * paired by index and registered through a SpellPieceFacade. The controller's callbacks let the
 * player either click a waiting piece to cast at its deploy piece's own position, or drag it.
 * Picking shows the deploy area and has the crane pinch the deploy piece; releasing inside the
 * spawn region casts the spell at the piece's deploy position. While a piece is held, a per-frame
 * coroutine highlights the actors the spell could affect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Extensions;
using Assets.Game.UI.Combat.Pieces;
using System.Reflection;
using Assets.Game.Players;
using Assets.Game.Entities;
using Zenject;
using Assets.Game.Core;
using Assets.Game.Sounds;
using Assets.Game.UI.Cameras;
using Assets.Game.UI.Cursors;
using Assets.Game.Arena;
using Assets.Game.Effects;
using System.Linq;
using Assets.Game.Spells;
using Assets.Game.Util;
using Assets.Game.Decks;
namespace Assets.Game.UI.Combat
{
    class CombatInputStrategy_DeploySpell : AbstractCombatInputStrategy
    {
        StandalonePlayer player;
        IPointingRaycast camRaycast;
        /// <summary>
        /// These two fields hold the pair currently being dragged. ConnectSelectedPiece sets them
        /// together and UnpickPiece clears them.
        /// </summary>
        [SerializeField]
        SpellWaitingPiece selectedWaiting;
        [SerializeField]
        SpellDeployPiece selectedDeploy;
        SpellWaitingPiece[] waitingPieces;
        SpellDeployPiece[] deployPieces;

        /// <summary>
        /// Grid spacing used by MakeDeployPieceLocalPosition. pieceIntervalY is negative, so row 0
        /// sits above row 1.
        /// </summary>
        public float pieceIntervalX = 1.5f;
        public float pieceIntervalY = -2f;
        /// <summary>
        /// Extra local upward offset of each deploy piece above its grid slot.
        /// </summary>
        public float deployPieceIntervalY =1f;
        public int totalCol = 3;
        public int totalRow = 2;
        [SerializeField]
        Vector3 gizmoDeployPieceSize = new Vector3(1, 1, 1);
        /// <summary>
        /// Reused every frame by Tick, so the splash search and filtering don't allocate new lists.
        /// </summary>
        IList<Entity> splashFindCache = new List<Entity>(20); 
        List<Actor> tmpEntityList = new List<Actor>(20);
        readonly SplashDamageEntityFinder finder = new SplashDamageEntityFinder();

        /// <summary>
        /// Tracks the blink colour applied to actors in the splash area, so it can be updated each
        /// frame and removed on release.
        /// </summary>
        AppliedColorEffectSet blinkEffectSet = new AppliedColorEffectSet();

        Coroutine tickCoroutine;

        /// <summary>
        /// Looks up both pieces for a spell type; either may come back null if no piece of that
        /// type exists.
        /// </summary>
        void ConnectSelectedPiece(EntityType t)
        {
            this.selectedWaiting = PieceHelper.FindRelatedPiece(waitingPieces, t);
            this.selectedDeploy = PieceHelper.FindRelatedPiece(deployPieces, t);
        }

        /// <summary>
        /// Toggling the strategy toggles this component, which also starts or stops the highlight
        /// coroutine through OnEnable and OnDisable.
        /// </summary>
        public override bool StrategyEnabled
        {
            set
            {
                this.enabled = value;
            }
            get
            {
                return this.enabled;
            }
        }

        [Inject]
        public void Construct(DiContainer container,
            StandalonePlayer player)
        {
            this.player = player;

            Debug.Assert(player != null);

            // Only cards with a nonzero level get pieces, so index i refers to the filtered list,
            // not to the deck's hand slot.
            FixedDeck deckSpell = player.spellDeck;
            EntityType[] types = PieceHelper.GetTypes(deckSpell);

            this.waitingPieces = this.CreateWaitingPieces(container, types);
            this.deployPieces = this.CreateDeployPieces(container, types);

            // Both piece arrays share the order of types, so index i hands each facade the two
            // pieces of the same spell.
            for (int i = 0; i < types.Length; ++i)
            {
                EntityType type = types[i];
                var facade =container.TryResolve<SpellPieceFacade>();
                facade.Initialize(
                    type, 
                    this.deployPieces[i],
                    this.waitingPieces[i]);
                SpellPieceFacade.Register(facade);
            }

            // Only waiting pieces start visible; a deploy piece is shown when its spell is picked.
            PieceHelper.SetActiveFlags(this.waitingPieces, true);
            PieceHelper.SetActiveFlags(this.deployPieces, false);
        }

        SpellWaitingPiece[] CreateWaitingPieces(DiContainer container, EntityType[] types)
        {
            SpellWaitingPiece[] ret = PieceHelper.CreatePieces<SpellWaitingPiece>(container, types);
            for (int i = 0; i < types.Length; ++i)
            {
                SpellWaitingPiece piece = ret[i];
                this.SetDefaultWaitingPieceTransform(piece.gameObject, i);
                // SaveTransform runs after placement, so the stored transform is the grid slot.
                piece.SaveTransform();
            }
            return ret;
        }
        SpellDeployPiece[] CreateDeployPieces(DiContainer container, EntityType[] types)
        {
            SpellDeployPiece[] ret = PieceHelper.CreatePieces<SpellDeployPiece>(container, types);
            for (int i = 0; i < types.Length; ++i)
            {
                SpellDeployPiece piece = ret[i];
                this.SetDefaultWaitingPieceTransform(piece.gameObject, i);

                // The deploy piece starts at the same slot, then is raised by deployPieceIntervalY
                // and turned 180 degrees about its own up axis before its transform is saved.
                piece.transform.localPosition += Vector3.up * deployPieceIntervalY;

                Quaternion rot = Quaternion.AngleAxis(180, Vector3.up);
                Quaternion defaultRotation = piece.transform.rotation;
                Quaternion newRotation = defaultRotation * rot;
                piece.transform.rotation = newRotation;

                piece.SaveTransform();
            }
            return ret;
        }

        void SetDefaultWaitingPieceTransform(GameObject obj, int idx)
        {
            Quaternion backRot = Quaternion.AngleAxis(180, Vector3.up);
            // DontSave keeps these runtime-created objects out of saved scenes.
            obj.hideFlags = HideFlags.DontSave;
            obj.transform.SetParent(this.transform);
            // With totalRow 2, totalCol 3 and intervals 1.5 and -2, index 4 lands at column 1, row
            // 1, which gives local (0, -1, 0).
            Vector3 pos = PieceHelper.MakeDeployPieceLocalPosition(idx, this.totalRow, this.totalCol,
                this.pieceIntervalX, this.pieceIntervalY);
            obj.transform.localPosition = pos;
            obj.transform.localScale = Vector3.one;

            Vector3 cameraPos = GameCamera.MainTransform.position;
            Vector3 pointMy = obj.transform.position;
            
            // The direction from the piece to the camera is flattened onto the horizontal plane
            // before LookRotation, so the result only turns about the vertical axis. It is
            // assigned as the local rotation.
            Quaternion rot = Quaternion.LookRotation(new Vector3(cameraPos.x, 0, cameraPos.z) - new Vector3(pointMy.x, 0, pointMy.z));
            obj.transform.localRotation = rot;
        }

        void Start()
        {
            this.camRaycast = SharedPointingRaycast.Instance;
            Debug.Assert(!(this.camRaycast == null), "cannot find camera raycast");

            ConnectDeployAreaRenderers(SpawnRegionCategory.SpellArea);
        }

        // called when cancel is called from outside
        public override void Cancel()
        {
            // Acts only while a deploy piece is held. The blink is removed before UnpickPiece
            // because it needs selectedDeploy's hover type.
            if(selectedDeploy != null )
            {
                this.TurnOffBlinkEffect();
                this.UnpickPiece();
            }
        }

        public override bool OnClick(PointingDevice pointing, CraneDevice crane)
        {
            // A click casts at once at the deploy piece's current transform position, without
            // picking it up.
            var button = this.FindPointingWaitingPiece(pointing);
            if (button == null)
                return false;
            if (!button.Clickable)
                return false;


            SpellDeployPiece piece = null;
            foreach (var p in deployPieces)
            {
                if (p.Type != button.Type)
                    continue;
                piece = p;
                break;

            }
            if (piece == null)
                return false;

            var pos = piece.transform.position;
            this.DeployPiece(piece, pos);
            // Always returns false, so the controller goes on to call OnDragStart for the same
            // press.
            return false;
        }

        SpellWaitingPiece FindPointingWaitingPiece(PointingDevice pointing)
        {
            // Only a GUI pointing state can have a waiting piece under it. Any other state, or a
            // selected object without a SpellWaitingPiece, gives null.
            if(pointing.CurrentStateType != PointingStateType.Gui)
            {
                return null;
            }

            PointingState_GUI gui = pointing.CurrentState as PointingState_GUI;

            GameObject obj = gui.Selected;
            if (obj == null)
            {
                return null;
            }

            SpellWaitingPiece piece = obj.GetComponent<SpellWaitingPiece>();

            return piece;
        }

        public override bool OnDragStart(PointingDevice pointing, CraneDevice crane)
        {
            // A leftover selection is released first, so the crane and the deploy area are reset
            // before a new pick.
            if(selectedDeploy != null)
            {
                // something wrong
                this.UnpickPiece();
            }

            SpellWaitingPiece piece = this.FindPointingWaitingPiece(pointing); 
            if (piece == null)
            {
                return false;
            }

            SpellWaitingPiece inst = piece as SpellWaitingPiece;

            if (!inst.Draggable)
            {
                return false;
            }

            this.PickPiece(inst);
            // Returning true puts the controller into Drag and plays the pick sound.
            return true;
        }

        public override bool OnDragMove(PointingDevice pointing, CraneDevice crane)
        {
            // Moves nothing itself; it only reports whether a piece is still held, and false sends
            // the controller back to Wait.
            if (this.selectedDeploy == null)
            {
                return false;
            }

            return true;
        }

        public override bool OnDragFinish(PointingDevice pointing, CraneDevice crane)
        {
                var result = false;

            // The blink is cleared before the checks because it needs selectedDeploy, which
            // UnpickPiece later clears.
            this.TurnOffBlinkEffect();

               if (this.selectedDeploy == null)
                return false;

               if (!this.selectedDeploy.Selected)
                   return false;

            // Outside the spawn region nothing is cast, and the false result makes the controller
            // play the failure sound. In both cases the pick is released below.
            if (this.selectedDeploy.InSpawnRegion)
            {
                var pos = this.selectedDeploy.DeployPosition;
                this.DeployPiece(this.selectedDeploy, pos);
                result = true;
            }
                
            UnpickPiece();
            return result;
        }

        /// <summary>
        /// Expects ConnectSelectedPiece to find both pieces for the type. It shows the deploy piece
        /// and the deploy area, and the crane holds the deploy piece by its pinch target with the
        /// guide line hidden.
        /// </summary>
        void PickPiece(SpellWaitingPiece piece)
        {
            ConnectSelectedPiece(piece.Type);
            this.selectedWaiting.Selected = true;

            this.selectedDeploy.gameObject.SetActive(true);
            this.selectedDeploy.Selected = true;
            this.SetDeployAreaVisible(true);


        
                CraneDevice crane = CraneDevice.Instance;
            crane.Pinch(this.selectedDeploy.transform,this.selectedDeploy.PinchTargetTransform);
            crane.SetGuideLineFlag(false);
        }

        void TurnOffBlinkEffect()
        {
            if (this.selectedDeploy != null)
            {
                this.blinkEffectSet.RemoveAll(this.selectedDeploy.HoverType);
            }

        }

        /// <summary>
        /// Reverses PickPiece: hides the deploy area, deselects both pieces, re-shows the waiting
        /// piece, then releases the crane and restores its guide line. Each piece is null-checked,
        /// so it also runs with nothing selected.
        /// </summary>
        void UnpickPiece()
        {
            SetDeployAreaVisible(false);
            if (this.selectedDeploy != null)
            {
                this.selectedDeploy.Selected = false;
                this.selectedDeploy = null;
            }
            if (this.selectedWaiting != null)
            {
                selectedWaiting.Selected = false;
                selectedWaiting.gameObject.SetActive(true);
                this.selectedWaiting = null;
            }

            CraneDevice crane = CraneDevice.Instance;
            crane.Unpinch();
            crane.SetGuideLineFlag(true);
        }

        /// <summary>
        /// Spends the spell card at pos, restarts its cooldown on both the player and the waiting
        /// piece, and plays the piece's audio.
        /// </summary>
        void DeployPiece(SpellDeployPiece piece ,Vector3 pos)
        {
            var type = piece.Type;
    
            player.UseSpellCard(type, pos);
            player.ResetCooltimer(type);

            var waitingPiece = piece.WaitingPiece;
            waitingPiece.OnCooltimeReset();

            piece.PlayBallAudio();


            // This hides the held piece in selectedDeploy, not necessarily the piece argument. On
            // a click with nothing held, it hides nothing.
            if (this.selectedDeploy != null)
            {
                this.selectedDeploy.gameObject.SetActive(false);
            }
            
        }

        bool IsDeployable(IPointingState cursor)
        {
            return true;
        }

        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginSpellAreaTick());
        }
        void OnDisable()
        {
            StopCoroutine(this.tickCoroutine);
        }
        IEnumerator BeginSpellAreaTick()
        {
            while (true)
            {
                this.Tick();
                yield return null;
            }
        }

        /// <summary>
        /// Runs every frame but does work only while a deploy piece is held.
        /// </summary>
        void Tick()
        {
            if (this.selectedDeploy == null)
            {
                return;
            }

            // don't find splash area when there's no splash 
            if (!this.selectedDeploy.DeployPointVisible)
            {
                // Passing an empty list updates the blink set with no actors for this hover type.
                this.tmpEntityList.Clear();
                this.blinkEffectSet.UpdateBulk(this.tmpEntityList,
                    this.selectedDeploy.HoverType);
                return;
            }


            Vector3 position = this.selectedDeploy.DeployPosition;
            var model = WorldModel.Instance;
            var spellParam = this.selectedDeploy.SpellParam;
            // The spell's target team is taken relative to Team.Alpha.
            var targetTeam = spellParam.GetTargetTeam(Team.Alpha);
            float radius = this.selectedDeploy.SpellRadius;

            // find splash area
            this.splashFindCache.Clear();
            this.tmpEntityList.Clear();
            // The finder fills splashFindCache with target-team entities within radius of the
            // deploy position. Only those accepted by the spell's IsApplyable check are passed to
            // the blink set.
            this.finder.Find(model, targetTeam, position, radius, ref this.splashFindCache);

            for (int i = 0; i < this.splashFindCache.Count; ++i)
            {
                Entity ent = this.splashFindCache[i];
                Actor actor = ent as Actor;
                if(!spellParam.IsApplyable(actor))
                {
                    continue;
                }

                this.tmpEntityList.Add(actor);
            }

            this.blinkEffectSet.UpdateBulk(this.tmpEntityList,
                this.selectedDeploy.HoverType);
        }
    }

    class PieceHelper
    {

        /// <summary>
        /// Returns the first non-null piece of type t, or null if none matches.
        /// </summary>
        public static T FindRelatedPiece<T>(T[] pieces, EntityType t )
            where T : AbstractPiece
        {
            for(int i=0;i<pieces.Length;++i)
            {
                var p = pieces[i];
                if (p == null)
                {
                    continue;
                }
                if (p.Type == t)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// The result keeps the length and order of types, which callers rely on to pair pieces by
        /// index. A failed resolve leaves a null slot after the assert.
        /// </summary>
        public static T[] CreatePieces<T>(DiContainer container, EntityType[] types)
            where T : AbstractPiece
        {
            T[] pieces = new T[types.Length];
            for (int i = 0; i < types.Length; ++i)
            {
                pieces[i] = CreatePiece<T>(container, types[i], i);
            }
            return pieces;
        }
        public static T CreatePiece<T>(DiContainer container, EntityType entType, int idx)
            where T : AbstractPiece
        {
            // Each piece is resolved from the container under the id entType.ToString(), so its
            // binding must use that name.
            var ret =  container.TryResolveId<T>(entType.ToString());
            Debug.Assert(ret != null, "Cannot Create {1} : {0}", entType, typeof(T).Name);

            return ret;
        }

        public static void SetActiveFlags<T>(T[] pieces, bool b)
            where T : AbstractPiece
        {
            foreach (var p in pieces)
            {
                // Null slots left by failed creation are skipped.
                if (p == null)
                {
                    continue;
                }
                p.gameObject.SetActive(b);
            }
        }

        public static EntityType[] GetTypes(FixedDeck deck)
        {
            List<EntityType> types = new List<EntityType>();
            for (int i = 0; i < deck.Hands.Count; ++i)
            {
                EntityCard card = deck.Hands[i];
                if (card.Level == 0)
                {
                    continue;
                }
                types.Add(card.EntType);
            }
            return types.ToArray();
        }

        /// <summary>
        /// Places index i row by row, totalCol per row, centring the grid on the origin. The row
        /// offset goes into the y component and z stays 0; for example, index 0 of a 2x3 grid with
        /// intervals 1.5 and -2 gives (-1.5, 1, 0).
        /// </summary>
        public static Vector3 MakeDeployPieceLocalPosition(int i, int totalRow, int totalCol, float intervalX, float intervalY)
        {
            var idx = totalCol;
            var c = i % idx;
            var r = (int)(i / idx);
            var z = (r - ((totalRow - 1) * 0.5f)) * intervalY;
            var x = (c - ((totalCol - 1) * 0.5f)) * intervalX;
            return new Vector3(x, z, 0);
        }
    }
}
