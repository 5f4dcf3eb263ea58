/*
 * Turns a drag from a troop card in the GUI into a troop deployment for the local player.
 * Construct builds flat, waiting and deploy pieces for each troop type in the player's deck, lays
 * them out under this object and registers a TroopPieceFacade per type. A drag start on a usable
 * waiting piece swaps it for its deploy piece, shows a deploy area and has the crane pinch the
 * piece. A drag finish inside a spawn region spends the troop card at the piece's position, and
 * UnpickPiece restores the waiting piece and releases the crane.
 */
using System;
using UnityEngine;
using Assets.QuaneRio.Extensions;
using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.UI.Combat.Pieces;
using Assets.Game.UI.Cursors;
using Assets.Game.Players;
using Zenject;
using Assets.Game.UI.Cameras;

namespace Assets.Game.UI.Combat
{
    // 06.31 현재, 1팀 입장에서만 다룸.
    class CombatInputStrategy_DeployTroop : AbstractCombatInputStrategy
    {
        private StandalonePlayer player;
        private IPointingRaycast camRaycast;

        /// <summary>
        /// The pieces currently held: both are null when nothing is dragged, set together in
        /// PickPiece and cleared in UnpickPiece.
        /// </summary>
        [SerializeField]
        private TroopWaitingPiece selectedWaiting;
        [SerializeField]
        private TroopDeployPiece selectedDeploy;

        /// <summary>
        /// Construct pairs entries of these three arrays by index when initializing each facade.
        /// </summary>
        private TroopFlatPiece[] flatPieces;
        private TroopWaitingPiece[] waitingPieces;
        private TroopDeployPiece[] deployPieces;
        private Renderer[] deployArea_normal;
        private Renderer[] deployArea_relocate;

        /// <summary>
        /// Layout settings read only while the pieces are created in Construct; changing them later
        /// does not move existing pieces.
        /// </summary>
        public float pieceIntervalX = 1.5f;
        public float pieceIntervalY = -2f;
        public int totalCol = 3;
        public int totalRow = 2;

        [SerializeField]
        private Vector3 gizmoDeployPieceSize = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Looks up both the waiting and the deploy piece for one troop type, so the two selections
        /// always refer to the same card.
        /// </summary>
        private void ConnectSelectedPiece(EntityType t)
        {
            selectedWaiting = PieceHelper.FindRelatedPiece(waitingPieces, t);
            selectedDeploy = PieceHelper.FindRelatedPiece(deployPieces, t);
        }

        public override bool StrategyEnabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        [Inject]
        public void Construct(DiContainer container, StandalonePlayer player)
        {
            this.player = player;
            Debug.Assert(player != null);

            var deck = player.troopDeck;
            var types = PieceHelper.GetTypes(deck);

            flatPieces = CreateFlatPieces(container, types);
            waitingPieces = CreateWaitingPieces(container, types);
            deployPieces = CreateDeployPieces(container, types);

            // Hands each facade the pieces at the same index in all three arrays, resolving the
            // facade from the container once per type.
            for (int i = 0; i < types.Length; ++i)
            {
                var type = types[i];
                
            // TroopPieceFacade register 가 Waiting 보다 먼저 되어야 함.
            // 이유는, Waiting.Construct()에서 Cooltimer.Reset 이 되기 때문.
                var facade = container.TryResolve<TroopPieceFacade>();
                facade.Initialize(type, deployPieces[i], waitingPieces[i], flatPieces[i]);
                TroopPieceFacade.Register(facade);
            }

            // Everything starts out of view; deploy pieces become active only while held.
            PieceHelper.SetActiveFlags(deployPieces, false);
            foreach (var wp in waitingPieces)
                wp.SetVisible(false);
        }

        /// <summary>
        /// Turns a troop type into a layout slot by subtracting one from its numeric value, so a
        /// value of 1 lands in slot 0 and a value of 4 in slot 3.
        /// </summary>
        private int MakeIndexFromType(EntityType t)
        {
            int x = ((int)t) - 1;
            return x;
        }

        /// <remarks>Flat Piece 는 Helper 보다 먼저 SaveTransform 해야 함.</remarks>
        private TroopFlatPiece[] CreateFlatPieces(DiContainer container, EntityType[] types)
        {
            var pieces = PieceHelper.CreatePieces<TroopFlatPiece>(container, types);
            for (int i = 0; i < types.Length; ++i)
            {
                var p = pieces[i];
                var idx = MakeIndexFromType(types[i]);

                SetDefaultPiecePosition(p.gameObject, idx);
                p.SaveTransform();
            }
            return pieces;
        }

        private TroopWaitingPiece[] CreateWaitingPieces(DiContainer container, EntityType[] types)
        {
            var pieces = PieceHelper.CreatePieces<TroopWaitingPiece>(container, types);
            for (int i = 0; i < types.Length; ++i)
            {
                var p = pieces[i];
                var idx = MakeIndexFromType(types[i]);

                SetDefaultPiecePosition(p.gameObject, idx);
                p.SaveTransform();
            }
            return pieces;
        }

        /// <summary>
        /// Deploy pieces share the slot layout but are turned 180 degrees about the up axis before
        /// SaveTransform, so the saved pose includes the turn.
        /// </summary>
        private TroopDeployPiece[] CreateDeployPieces(DiContainer container, EntityType[] types)
        {
            var pieces = PieceHelper.CreatePieces<TroopDeployPiece>(container, types);

            for (int i = 0; i < types.Length; ++i)
            {
                var p = pieces[i];
                var idx = MakeIndexFromType(types[i]);
                SetDefaultPiecePosition(p.gameObject, idx);

                Quaternion rot = Quaternion.AngleAxis(180f, Vector3.up);
                p.transform.localRotation = rot; //deploy piece 회전.
                p.SaveTransform();
            }
            return pieces;
        }

        /// <summary>
        /// Parents a generated piece to this strategy and places it in the slot computed from its
        /// index and the row, column and interval settings; DontSave keeps these runtime objects
        /// out of the saved scene.
        /// </summary>
        private void SetDefaultPiecePosition(GameObject obj, int idx)
        {
            obj.hideFlags = HideFlags.DontSave;
            obj.transform.SetParent(transform);

            var localpos = PieceHelper.MakeDeployPieceLocalPosition
                (idx, totalRow, totalCol, pieceIntervalX, pieceIntervalY);
            obj.transform.localPosition = localpos;
        }

        /// <summary>
        /// Caches the renderers of both deploy area kinds for PickPiece and UnpickPiece to toggle.
        /// </summary>
        private void Start()
        {
            camRaycast = SharedPointingRaycast.Instance;
            Debug.Assert(camRaycast != null, "cannot find camera raycast");

            deployArea_normal = FindDeployAreaRenderers(SpawnRegionCategory.TroopArea);
            deployArea_relocate = FindDeployAreaRenderers(SpawnRegionCategory.RelocateArea);
        }

        public override void Cancel()
        {
            if (selectedDeploy != null)
            {
                UnpickPiece();
            }
        }
        public override bool OnClick(PointingDevice pointing, CraneDevice crane)
        {
            return false;
        }
        /// <summary>
        /// Releases any piece still held, then claims the drag only when it began on a GUI element
        /// carrying an active, visible, draggable TroopWaitingPiece; true is returned only after
        /// PickPiece has run.
        /// </summary>
        public override bool OnDragStart(PointingDevice pointing, CraneDevice crane)
        {
            if (selectedDeploy != null)
            {
                UnpickPiece();
            }

            if (pointing.CurrentStateType != PointingStateType.Gui)
                return false;

            //31.06 real device 에서 PointingDevice 를 활성화 시킨 기기에 terrain renderer 을 달아서,
            //GUI 가 PointingDevice 를 막지 않고 돌아감. 혹시 모르니 검사하도록 하자 ㅡㅡ;;
            var state = (pointing.CurrentState as PointingState_GUI);
            var go = state.Selected;
            if (go == null)
                return false;

            var piece = go.GetComponent<TroopWaitingPiece>();
            if (piece == null)
                return false;
            if (piece.gameObject.activeSelf == false)
                return false;
            if (piece.IsVisible() == false)
                return false;

            var waitingPiece = piece as TroopWaitingPiece;
            if (waitingPiece.Draggable == false)
                return false;
            
            PickPiece(waitingPiece);
            return true;
        }

        /// <summary>
        /// Reports the drag as handled while a deploy piece is held; this method does not move the
        /// piece itself.
        /// </summary>
        public override bool OnDragMove(PointingDevice pointing, CraneDevice crane)
        {
            if (selectedDeploy == null)
                return false;

            return true;
        }
        /// <summary>
        /// Deploys only if the held piece is still Selected and reports being in a spawn region.
        /// When it is not Selected it returns without unpicking; otherwise the piece is released,
        /// and the result says whether a card was spent.
        /// </summary>
        public override bool OnDragFinish(PointingDevice pointing, CraneDevice crane)
        {
            bool deployed = false;
            if (selectedDeploy == null)
                return false;
            if (selectedDeploy.Selected == false)// floating 상태에서 drop 해야함.
                return false;

            //적절한 Pos에 drop 시킴.
            if (selectedDeploy.InSpawnRegion == true)
            {
                DeployPiece(selectedDeploy);
                deployed = true;
            }

            UnpickPiece();
            return deployed;
        }

        /// <summary>
        /// Hides the waiting piece and activates its deploy counterpart, shows the relocate area
        /// instead of the normal troop area when CanRelocate is true, then pinches the deploy piece
        /// at its PinchTargetTransform.
        /// </summary>
        private void PickPiece(TroopWaitingPiece piece)
        {
            ConnectSelectedPiece(piece.Type);

            selectedWaiting.Selected = true;
            selectedWaiting.gameObject.SetActive(false);

            selectedDeploy.gameObject.SetActive(true);
            selectedDeploy.Selected = true;

            var relocatalbe = SpawnRegionCategoryExtensions.CanRelocate();
            if (relocatalbe)
                SetDeployAreaVisible(true, deployArea_relocate);
            else
                SetDeployAreaVisible(true, deployArea_normal);

            var crane = CraneDevice.Instance;
            crane.Pinch(selectedDeploy.transform, selectedDeploy.PinchTargetTransform);
        }

        /// <summary>
        /// Hides both area sets whichever was shown and reverses what PickPiece set on each held
        /// piece. Each piece is checked for null, so it also runs when nothing is held.
        /// </summary>
        private void UnpickPiece()
        {
            SetDeployAreaVisible(false, deployArea_normal);
            SetDeployAreaVisible(false, deployArea_relocate);

            if (selectedDeploy != null)
            {
                selectedDeploy.Selected = false;
                selectedDeploy.gameObject.SetActive(false);
                selectedDeploy = null;
            }

            if (selectedWaiting != null)
            {
                selectedWaiting.Selected = false;
                selectedWaiting.gameObject.SetActive(true);
                selectedWaiting = null;
            }

            var crane = CraneDevice.Instance;
            crane.Unpinch();
        }

        /// <summary>
        /// Spends the troop card at the deploy piece's DeployPosition, then resets that type's
        /// cooldown.
        /// </summary>
        private void DeployPiece(TroopDeployPiece piece)
        {
            var pos = piece.DeployPosition;
            var type = piece.Type;

            player.UseTroopCard(type, pos);
            player.ResetCooltimer(type);
        }
    }
}
