/*
 * Lets the local player lift one of their own troops with the crane and set it down in a
 * relocation area. This works only when the configured spell type is in the spell hand and the
 * Relocate spell facade can be used. While enabled, a coroutine highlights each frame the nearest
 * pickable, living Team.Alpha troop within allowedPickOffset of the crane's floor point. A drag
 * start picks that troop and saves its pose, drag moves set the crane guide from the relocate
 * region test, and a drag finish commits the relocation or restores the saved pose; Cancel
 * restores it too.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.UI.Combat.Pieces;
using Assets.Game.UI.Cursors;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UP = Assets.Game.UI.Combat.CombatInputController;
using Zenject;

namespace Assets.Game.UI.Combat
{
    [System.Serializable]
    class CombatInputStrategy_PickTroop : AbstractCombatInputStrategy
    {
        /// <summary>
        /// Spell type whose presence in the hand enables picking; it is checked once in Construct,
        /// so hasPickSpell does not follow later hand changes.
        /// </summary>
        [SerializeField]
        private EntityType allowedSpellType = EntityType.Spell03;
        /// <summary>
        /// Pick radius on the XZ plane in world units; Construct stores its square for comparisons,
        /// so edits after Construct only change the gizmo.
        /// </summary>
        [SerializeField]
        private float allowedPickOffset = 0.5f;

        /// <summary>
        /// The troop being carried, non-null from Pick until Relocate or CancelPick.
        /// </summary>
        [SerializeField]
        private Actor selectedTroop;
        private ICraneRaycast raycast;
        [SerializeField]
        private bool hasPickSpell;

        private Coroutine hoverCoroutine;
        /// <summary>
        /// Troop currently highlighted with PickHover; OnDragStart picks exactly this one.
        /// </summary>
        [SerializeField]
        private Actor currHoverEntity;

        private float sqrAllowedPickOffset;

        //pick 할때 소환수의 transform 을 저장해야 함. 이동하면서 바뀌기 때문.
        //마나 소환수 스펠인데 중간에 실수로 cancel 했을때, 그자리에 멈추게 되면
        //버그노릇을 꽤나 할 것.. 64% 게임 완성도에 치명적.
        private Vector3 pickedPos = Vector3.zero;
        private Quaternion pickedRot = Quaternion.identity;

        [Inject]
        public void Construct(StandalonePlayer player)
        {
            this.sqrAllowedPickOffset = allowedPickOffset * allowedPickOffset;

            var deck = player.spellDeck;

            // Stops at the first hand card matching allowedSpellType.
            for (int i = 0; i < deck.Hands.Count; ++i)
            {
                EntityCard card;
                deck.GetHandCard(i, out card);
                if (card.EntType == this.allowedSpellType)
                {
                    hasPickSpell = true;
                    break;
                }
            }
        }

        public override bool StrategyEnabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        private void Start()
        {
            raycast = SharedCraneRaycast.Instance;
            Debug.Assert(raycast != null, "cannot find crane raycast");

            // Pick and UnpickCommon call SetDeployAreaVisible with no area argument, relying on
            // the relocate area connected here.
            ConnectDeployAreaRenderers(SpawnRegionCategory.RelocateArea);
        }
        private void OnEnable()
        {
            hoverCoroutine = StartCoroutine(BeginHoverPickTroop());
        }
        private void OnDisable()
        {
            StopCoroutine(hoverCoroutine);
        }
        /// <summary>
        /// Waits until Start has supplied the raycast and a pick spell is known, then ticks every
        /// frame; with no pick spell in hand the loop keeps waiting and never ticks.
        /// </summary>
        IEnumerator BeginHoverPickTroop()
        {
            while (CheckTickCoroutineCondition() == false)
                yield return null;

            while (true)
            {
                TickHover();
                yield return null;
            }
        }
        private bool CheckTickCoroutineCondition()
        {
            if (raycast == null)
                return false;
            if (hasPickSpell == false)
                return false;

            return true;
        }
        /// <summary>
        /// Treats the highlight as a transition: from nothing to a troop turns it on, from a troop
        /// to nothing turns it off, a different troop moves it, and the same troop leaves it alone.
        /// An unusable or missing Relocate facade returns early and leaves any current highlight as
        /// it is.
        /// </summary>
        private void TickHover()
        {
            var facade = SpellPieceFacade.Relocate;
            if (facade == null)
                return;
            if (facade.CanUse() == false)
                return;

            var prevEntity = currHoverEntity;
            currHoverEntity = FindCurrentHoverTroop(currHoverEntity);

            if (prevEntity == null)
            {
                if (currHoverEntity != null)
                {
                    currHoverEntity.TroopFacade.SetEnable_ColorEffect(ActorColorType.PickHover, true);
                }
            }
            else if (currHoverEntity == prevEntity)
            {
                //아무것도 안해도 됨.
            }
            else
            {
                if (currHoverEntity == null)
                {
                    prevEntity.TroopFacade.SetEnable_ColorEffect(ActorColorType.PickHover, false);
                }
                else
                {
                    prevEntity.TroopFacade.SetEnable_ColorEffect(ActorColorType.PickHover, false);
                    currHoverEntity.TroopFacade.SetEnable_ColorEffect(ActorColorType.PickHover, true);
                }
            }
        }

        /// <summary>
        /// Projects the crane floor hit and every Team.Alpha troop onto the XZ plane and keeps the
        /// pickable, living troop nearest to it. It is returned only if its squared distance is
        /// strictly below sqrAllowedPickOffset: with radius 0.5 the limit is 0.25, so a troop 0.4
        /// away (0.16) qualifies and one 0.6 away (0.36) does not.
        /// </summary>
        private Actor FindNewHoverTroop()
        {
            Vector3 groundPos;
            if (raycast.FindCraneFloor(out groundPos) == false)
                return null;

            var pos2d = new Vector2(groundPos.x, groundPos.z);
            var wm = WorldModel.Instance;
            var entities = wm.GetTroops(Team.Alpha);
            if (entities.Count == 0)
                return null;

            Entity bestTarget = null;
            var bestMag = float.MaxValue;

            for (int i = 0; i < entities.Count; ++i)
            {
                var ent = entities[i];
                var actor = ent as Actor;
                Debug.Assert(actor != null);
                if (actor.IsPickable == false)
                    continue;
                if (actor.Alive == false)
                    continue;

                var entWorldPos = ent.transform.position;
                var entPos = new Vector2(entWorldPos.x, entWorldPos.z);
                var delta = pos2d - entPos;

                var sqrMag = delta.sqrMagnitude;
                if (sqrMag < bestMag)
                {
                    bestTarget = ent;
                    bestMag = sqrMag;
                }
            }

            if (bestMag < sqrAllowedPickOffset)
            {
                var ret = bestTarget as Actor;
                return ret;
            }
            else
            {
                return null;
            }
        }

        //swap deploy troop 를 하거나, 연속으로 스펠을 건다면,
        //PickTroop 의 if(hover != null) 처리로직을 타지 않음.
        //왜냐면 Pick Stuff 이 이벤트처리 중이기 때문임.
        private Actor FindCurrentHoverTroop(Actor prevEntity)
        {
            if (selectedTroop != null) //1팀 입장에서 pick troop 이 같은 레이캐스트를 사용하기 때문
                return null;

            if (UP.DeploySpell.State == UP.DragState.Drag)
                return null;

            if (UP.DeployTroop.State == UP.DragState.Drag)
                return null;

            return FindNewHoverTroop();
        }

        /// <summary>
        /// Puts a carried troop back where it was picked and clears the saved pose; does nothing
        /// when no troop is held.
        /// </summary>
        public override void Cancel()
        {
            if (selectedTroop != null)
            {
                //재배치 원상복귀
                CancelPick(pickedPos, pickedRot); 

                pickedPos = Vector3.zero;
                pickedRot = Quaternion.identity;
            }
        }
        public override bool OnClick(PointingDevice pointing, CraneDevice crane)
        {
            return false;
        }
        /// <summary>
        /// Commits only if the last drag move left the guide at TroopDeployAvailable, passing the
        /// ground position with y set to 0; any other guide mode restores the saved pose and
        /// returns false.
        /// </summary>
        public override bool OnDragFinish(PointingDevice pointing, CraneDevice crane)
        {
            if (crane.Guide.Current == CraneGuideMode.TroopDeployAvailable)
            {
                //레이 to 바닥 충돌지점.
                var pos = crane.GroundPosition;
                pos.y = 0f;

                Relocate(pos);

                return true;
            }

            //재배치 원상복귀
            CancelPick(pickedPos, pickedRot);
            pickedPos = Vector3.zero;
            pickedRot = Quaternion.identity;

            return false;
        }
        /// <summary>
        /// Sets the guide to invalid when the crane has no floor point, otherwise to available only
        /// if FindRelocateRegion finds a region; the move is always reported as handled.
        /// </summary>
        public override bool OnDragMove(PointingDevice pointing, CraneDevice crane)
        {
            Vector3 groundPos;
            if (raycast.FindCraneFloor(out groundPos) == false)
            {
                crane.Guide.SetGuideMode(CraneGuideMode.TroopDeployInvalid);
                return true;
            }

            var hit = new RaycastHit();
            SpawnRegion region = null;
            var flag = raycast.FindRelocateRegion(out groundPos, out hit, out region);

            if (flag == true)
            {
                crane.Guide.SetGuideMode(CraneGuideMode.TroopDeployAvailable);
            }
            else
            {
                crane.Guide.SetGuideMode(CraneGuideMode.TroopDeployInvalid);
            }
            return true;
        }
        /// <summary>
        /// Claims the drag only when the Relocate facade is usable, a pick spell is in hand and the
        /// highlighted troop is still alive.
        /// </summary>
        public override bool OnDragStart(PointingDevice pointing, CraneDevice crane)
        {
            var facade = SpellPieceFacade.Relocate;
            if (facade == null)
                return false;
            if (facade.CanUse() == false)
                return false;
            if (hasPickSpell == false)
                return false;
            if (currHoverEntity == null)
                return false;
            if (currHoverEntity.Alive == false)
                return false;

            Pick(currHoverEntity);
            return true;
        }

        /// <summary>
        /// Hands the troop to its world's Pick, hides its shadow and saves its world position and
        /// rotation before the crane takes it. The guide starts as available and the relocate area
        /// is shown.
        /// </summary>
        private void Pick(Actor ent)
        {
            Debug.Assert(selectedTroop == null);
            Debug.Assert(ent != null, "널은 잡을수 없다");
            selectedTroop = ent;

            selectedTroop.World.Pick(ent);
            selectedTroop.SetShadowVisible(false);

            dLogFormat("Pick : {0}", ent.name);

            pickedPos = ent.transform.position;
            pickedRot = ent.transform.rotation;

            var crane = CraneDevice.Instance;
            var target = selectedTroop.TroopFacade.PinchTargetTr;
            crane.Pinch(selectedTroop.transform, target);
            crane.Guide.SetGuideMode(CraneGuideMode.TroopDeployAvailable);

            SetDeployAreaVisible(true); //재배치 구역 활성화
        }
        /// <summary>
        /// Commits through World.Relocate with true and dispatches Combat_Relocate_Success, then
        /// runs the shared release steps and clears the carried troop.
        /// </summary>
        private void Relocate(Vector3 pos)
        {
            Debug.Assert(selectedTroop != null);
            
            selectedTroop.World.Relocate(selectedTroop, true);

            dLogFormat("Relocate - success : {0}", selectedTroop.name);

            var evt = new SystemEvent();
            evt.evt = SystemEventType.Combat_Relocate_Success;

            var evtd = SystemEventDispatcher.Instance;
            evtd.Dispatch(evt);

            UnpickCommon(selectedTroop);
            selectedTroop = null;
        }
        /// <summary>
        /// Reverts through World.Relocate with false and restores the saved rotation and position
        /// with y forced to 0, so a troop picked at (3, 0.7, -2) returns to (3, 0, -2).
        /// </summary>
        private void CancelPick(Vector3 pos, Quaternion rot)
        {
            Debug.Assert(selectedTroop != null);

            selectedTroop.World.Relocate(selectedTroop, false);

            dLogFormat("Relocate - cancel : {0}", selectedTroop.name);

            //pickTroop 할때 transform 을 백업해서 원상복귀 시켜줘야 함.
            var p = new Vector3(pos.x, 0f, pos.z);
            selectedTroop.transform.position = p;
            selectedTroop.transform.rotation = rot;
            UnpickCommon(selectedTroop);
            selectedTroop = null;
        }
        /// <summary>
        /// Release steps shared by commit and cancel: shadow back on, crane unpinched, guide idle
        /// and relocate area hidden.
        /// </summary>
        private void UnpickCommon(Actor actor)
        {
            actor.SetShadowVisible(true);
            var crane = CraneDevice.Instance;
            crane.Unpinch();
            crane.Guide.SetAsIdle();

            SetDeployAreaVisible(false); //재배치 영역 비활성화
        }

        /// <summary>
        /// Editor aid: while a pick spell is in hand, draws a red circle of radius
        /// allowedPickOffset around the crane floor point, outlining where a troop must stand to be
        /// highlighted.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (this.hasPickSpell == false)
                return;

            Vector3 groundPos;
            if (raycast != null && raycast.FindCraneFloor(out groundPos))
            {
                var pos = new Vector3(groundPos.x, 0f, groundPos.z);
                var col = Color.cyan;
                DebugExtension.DrawCircle(pos, Color.red, allowedPickOffset);
            }
        }
    }
}
