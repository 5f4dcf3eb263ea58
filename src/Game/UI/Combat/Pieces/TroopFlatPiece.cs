/*
 * Drives the flat troop card piece in the combat UI. Each frame it decides whether the pointer is
 * over this piece and, from that and the deck's resources, shows either the troop's waiting piece
 * or the flat renderers. Two coroutines start in OnEnable and first wait until the shared camera
 * raycast and the facade-registered waiting and deploy pieces exist; then they run Tick and
 * TickSwapSprite every frame. Tick writes visibilityType and TickSwapSprite reads it, so that
 * field is their only hand-off. Each time the card becomes usable, the unit_active animation plays
 * once, and a delayed Invoke turns the available renderer back on when it ends.
 */
using UnityEngine;
using System.Collections;
using Assets.Game.UI.Cameras;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Combat.Pieces
{
    /// <summary>
    /// Groups the serialized fields whose names start with renderer_ under one inspector category.
    /// </summary>
    [DefineCategory("renderer", Pattern="^renderer_")]
    class TroopFlatPiece : AbstractPiece
    {
        public enum VisibilityType
        {
            Visible,
            Hidden
        }

        /// <summary>
        /// Visible lets TickSwapSprite show the flat renderers; Hidden turns them and unit_active
        /// off.
        /// </summary>
        VisibilityType visibilityType = VisibilityType.Hidden;

        IPointingRaycast camRaycast;

        [SerializeField] MeshRenderer renderer_available;
        [SerializeField] MeshRenderer renderer_disabled;
        [SerializeField] Animator unit_active_anim;
        [SerializeField] GameObject unit_active;

        /// <summary>
        /// Resolved on every access through the facade registered for this piece's Type, so both
        /// follow whichever facade currently holds that slot.
        /// </summary>
        public TroopWaitingPiece WaitingPiece { get { return TroopPieceFacade.Find(Type).WaitingPiece; } }
        public TroopDeployPiece DeployPiece { get { return TroopPieceFacade.Find(Type).DeployPiece; } }
        /// <summary>
        /// Reused buffer for the non-allocating UI raycast, holding at most eight hits per frame.
        /// </summary>
        UnityEngine.RaycastHit[] hitCache = new RaycastHit[8];

        void SetVisibility(VisibilityType v) {
            visibilityType = v;
        }


        /// <summary>
        /// Fills any unassigned references by searching descendants by name: Available and Disabled
        /// for the renderers, and unit_anim for both the animator and the game object it sits on.
        /// </summary>
        [Show]
        private void AutoConnected() {
            if (renderer_available == null) {
                renderer_available = transform.FindDeepChild("Available").GetComponent<MeshRenderer>();
            }
            if (renderer_disabled == null) {
                renderer_disabled = transform.FindDeepChild("Disabled").GetComponent<MeshRenderer>();
            }
            if(unit_active_anim == null)
            {
                unit_active_anim = transform.FindDeepChild("unit_anim").GetComponent<Animator>();
            }
            if(unit_active == null)
            {
                unit_active = transform.FindDeepChild("unit_anim").gameObject;
            }
        }

        /// <summary>
        /// Only the two renderers are asserted; the animator and unit_active may still be unset
        /// here.
        /// </summary>
        void Awake() {
            Debug.Assert(renderer_available != null, "renderrer for available is not connected");
            Debug.Assert(renderer_disabled != null, "renderer is disabled is not connected");
        }

        // Use this for initialization
        void Start() {
            // Assigned in Start, which runs after OnEnable, so until then the coroutines spin in
            // their wait loops.
            this.camRaycast = SharedPointingRaycast.Instance;
            Debug.Assert(this.camRaycast != null, "cannot find shared camera raycast");

            SetVisibility(VisibilityType.Hidden);
        }

        /// <summary>
        /// Shows the waiting piece, jumps almost instantly to Pose, then waits one frame before
        /// setting speed to zero, so the animator is frozen on that pose rather than before it
        /// applies.
        /// </summary>
        IEnumerator BeginFreezeFirstFrame() {
            this.WaitingPiece.SetVisible(true);
            var animator = this.WaitingPiece.GetComponent<Animator>();
            animator.CrossFade("Pose", 0.0001f);

            SetVisibility(VisibilityType.Hidden);

            yield return null;

            animator.speed = 0;

            yield break;
        }


        Coroutine tickCoroutine;
        Coroutine swapSpriteCoroutine;

        /// <summary>
        /// Each enable starts a new pair of coroutines, and OnDisable stops them by these handles.
        /// </summary>
        void OnEnable() {
            tickCoroutine = StartCoroutine(BeginTroopFlatPieceHoverTick());
            swapSpriteCoroutine = StartCoroutine(BeginSwapSpriteTick());
        }

        void OnDisable() {
            StopCoroutine(tickCoroutine);
            StopCoroutine(swapSpriteCoroutine);
        }

        /// <summary>
        /// Waits for the same readiness check as the hover tick, then refreshes the renderers every
        /// frame while enabled.
        /// </summary>
        private IEnumerator BeginSwapSpriteTick() {
            while (!CheckTickCoroutineCondition()) {
                yield return null;
            }

            while (true) {
                TickSwapSprite();
                yield return null;
            }
        }

        private IEnumerator BeginTroopFlatPieceHoverTick() {
            
            while (!CheckTickCoroutineCondition()) {
                yield return null;
            }


            while (true) {
                Tick();
                yield return null;
            }
        }

        /// <summary>
        /// True only when the camera raycast is set and this type's facade supplies both a waiting
        /// piece and a deploy piece.
        /// </summary>
        private bool CheckTickCoroutineCondition() {
            if (this.camRaycast == null) {
                return false;
            }

            if(this.WaitingPiece == null) {
                return false;
            }

            if(this.DeployPiece == null) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in priority order. While the deploy piece is active, only the waiting piece
        /// is hidden and visibilityType is left as it was. An unusable card shows the flat piece
        /// without raycasting. Otherwise the waiting piece replaces the flat piece only when one of
        /// the raycast hits is this object's own collider. For example, with 3 hits and none on
        /// this object, the flat piece is Visible and the waiting piece is hidden.
        /// </summary>
        void Tick() {
            if (this.DeployPiece.gameObject.activeSelf) {
                WaitingPiece.SetVisible(false);
                return;
            }

            if (!IsUsableState()) {
                WaitingPiece.SetVisible(false);
                SetVisibility(VisibilityType.Visible);

                return;
            }

            int hitCount = camRaycast.FindUINonAlloc(hitCache);
            if(hitCount == 0) {
                WaitingPiece.SetVisible(false);
                SetVisibility(VisibilityType.Visible);
                return;
            }

            bool found = false;
            for (int i = 0; i < hitCount; ++i) {
                var hit = hitCache[i];
                if (hit.collider.gameObject == this.gameObject) {
                    found = true;
                    break;
                }
            }

            if (found) {
                WaitingPiece.SetVisible(true);
                SetVisibility(VisibilityType.Hidden);
            }
            else {
                WaitingPiece.SetVisible(false);
                SetVisibility(VisibilityType.Visible);
            }
        }

        /// <summary>
        /// Usable needs a ready strategy and enough current resource for the card cost; with 4
        /// resource against a cost of 5, it returns false.
        /// </summary>
        private bool IsUsableState() {
            if (!Strategy.IsReady) {
                return false;
            }

            if (Deck.CurrentResource < Card.Cost) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set when the usable animation starts and cleared whenever the card becomes unusable, so
        /// the animation plays once per usable stretch.
        /// </summary>
        bool animated = false;

        /// <summary>
        /// Only acts on the flat renderers and unit_active; the waiting piece is left to Tick.
        /// </summary>
        void TickSwapSprite() {
            if(visibilityType == VisibilityType.Visible)
            {
                if (IsUsableState()) {
                    renderer_disabled.enabled = false;
                    if(animated == false)
                    {
                        animated = true;
                        if (unit_active.activeSelf == false)
                        {
                            unit_active.SetActive(true);
                        }
                        renderer_available.enabled = false;

                        // Restarts layer 0's current state from time zero and schedules the finish
                        // callback after that state's length in seconds.
                        var instAnimInfo = unit_active_anim.GetCurrentAnimatorStateInfo(0);
                        var play_pos = instAnimInfo.fullPathHash;
                        unit_active_anim.Play(play_pos, 0, 0);

                        Invoke(animCallbackMethodName, instAnimInfo.length);
                        

                    }
                    else
                    {
                        //check that if active object is disabled
                        if(unit_active.activeSelf == false)
                        {
                            // Once the finish callback has deactivated unit_active, this keeps the
                            // available renderer on for the rest of the usable stretch.
                            renderer_available.enabled = true;
                        }
                    }
                }
                else {
                    animated = false;
                    // The disabled renderer appears only for a ready card that cannot be afforded;
                    // a card that is not ready shows neither renderer.
                    if (Strategy.IsReady) {
                        renderer_disabled.enabled = true;
                    }
                    else {
                        renderer_disabled.enabled = false;
                    }
                    renderer_available.enabled = false;

                }
            }
            else
            {
                // Hidden turns off both renderers and the animated unit, leaving the waiting piece
                // as the only visual.
                renderer_available.enabled = false;
                renderer_disabled.enabled = false;
                if (unit_active.activeSelf == true)
                {
                    unit_active.SetActive(false);
                }
            }

        }

        const string animCallbackMethodName = "OnCooltimeAnimFinished";

        /// <summary>
        /// Called by name through Invoke when the usable animation has run its length.
        /// </summary>
        void OnCooltimeAnimFinished()
        {
            renderer_available.enabled = true;
            if (unit_active.activeSelf == true)
            {
                unit_active.SetActive(false);
            }
        }
    }
}
