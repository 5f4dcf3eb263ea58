/*
 * Controls the 3D waiting piece of a troop. It collects its child renderers and animator at
 * injection, switches them all together through SetVisible, and runs a per-frame tick while
 * enabled. Outside the Running combat phase, the tick restores the transform that Start saved. The
 * tick coroutine first waits until the world model, the effect component and the strategy all
 * exist.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Entities;
using Assets.Game.Players;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Assets.Game.UI.Combat.Pieces
{
    class TroopWaitingPiece : AbstractWaitingPiece {
        public TroopWaitingPieceEffect effect;

        private Renderer[] renderers;
        private Animator animator;

        private bool selected = false;
        public bool Selected {
            get { return this.selected; }
            set {
                selected = value; 
            }
        }

        [Inject]
        public void Construct(StandalonePlayer player) {
            // Renderers are collected once at injection; the piece's visibility is toggled only
            // through this array.
            this.renderers = this.GetComponentsInChildren<Renderer>();
            Debug.Assert(renderers != null && renderers.Length > 0);

            this.animator = this.gameObject.MustGetComponentInChildren<Animator>(true);
        }

        private void Awake() {
            this.effect = gameObject.MustGetComponent<TroopWaitingPieceEffect>();
        }

        // Use this for initialization
        void Start() {
            SaveTransform();
        }


        Coroutine tickCoroutine;
        bool prevDraggable;

        void OnEnable() {
            this.tickCoroutine = StartCoroutine(BeginTick());
        }

        void OnDisable() {
            StopCoroutine(this.tickCoroutine);
        }

        IEnumerator BeginTick() {
            while (!CheckCoroutineCondition()) {
                yield return null;
            }

            while (true) {
                Tick();
                yield return null;
            }
        }

        /// <summary>
        /// True only when the world model, the effect component fetched in Awake and the strategy
        /// are all present.
        /// </summary>
        bool CheckCoroutineCondition() {
            var w = WorldModel.Instance;
            if (w == null) {
                return false;
            }

            if (this.effect == null) {
                return false;
            }

            if (this.Strategy == null) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any phase other than Running resets the piece to its saved transform every frame.
        /// </summary>
        void Tick() {
            var w = WorldModel.Instance;
            switch (w.CombatPhase) {
                case Core.CombatPhase.Running:
                    Tick_CombatRunning();
                    break;
                default:
                    Tick_CombatNotRunning();
                    break;
            }
        }

        void Tick_CombatNotRunning() {
            RestoreTransform();
        }

        void Tick_CombatRunning() {

        }

        void OnCooltimeReady() {
            this.effect.ShowCooltimeReadyEffectOneTime(this.transform);
        }

        /// <summary>
        /// Visibility is read from the first renderer alone, since SetVisible sets every renderer
        /// to the same value.
        /// </summary>
        public bool IsVisible() {
            if (renderers == null || renderers.Length == 0) {
                return false;
            }
            return renderers[0].enabled;
        }

        /// <summary>
        /// Pose restarts from time zero only on a hidden-to-visible change, so repeated
        /// SetVisible(true) calls each frame while the piece is hovered do not rewind the
        /// animation.
        /// </summary>
        public void SetVisible(bool visible) {
            var prev = renderers[0].enabled;
            foreach (var r in renderers) {
                r.enabled = visible;
            }

            if (prev == false && visible == true) {
                this.animator.Play("Pose", 0, 0);
            }
        }
    }
}
