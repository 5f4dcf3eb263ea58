/*
 * Drives an enemy camp's beam turret every frame. Awake fetches the EnemyCamp and Actor on the
 * same object and builds a TurretPanning from the neck transforms. OnEnable starts a per-frame
 * coroutine that, while the actor has health and is alive, pans toward the camp's main target and
 * points every projector at it. Fire is called separately and passes the target position to every
 * projector.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using Assets.Game.Entities;
using System.Collections;
using UnityEngine;

namespace Assets.Game.Towers {
    internal class BeamTurret : MonoBehaviour {
        public BeamProjector[] projectors;

        [SerializeField]
        EnemyCamp camp;

        [SerializeField]
        Actor actor;

        [SerializeField]
        Transform neckTr;

        [SerializeField]
        Transform neckForwardTr;

        TurretPanning panning;

        public float panningSpeed = 60f;


        [SerializeField]
        TurretType turretType = TurretType.EnemyCamp01;

        [SerializeField]
        bool useOptimizedPanning = true;

        [SerializeField]
        Color targetGizmoColor = Color.green;

        [SerializeField]
        float targetGizmoRadius = 0.1f;

        void Awake() {
            camp  = gameObject.MustGetComponent<EnemyCamp>();
            actor = gameObject.MustGetComponent<Actor>();

            Debug.Assert(neckTr != null);

            // The panning object copies these inspector values once in Awake, so later edits to
            // panningSpeed on this component do not reach it.
            var config = new TurretPanningConfig() {
                panningTr     = neckTr,
                fireTr        = neckForwardTr,
                panningSpeed  = panningSpeed,
                turretType    = turretType,
                useOptimizion = useOptimizedPanning,
            };
            panning = new TurretPanning(config);
        }

        Coroutine tickCoroutine;

        /// <summary>
        /// The handle is kept so that OnDisable stops this exact coroutine. Each re-enable starts a
        /// fresh one.
        /// </summary>
        void OnEnable() {
            tickCoroutine = StartCoroutine(BeginTick());
        }

        void OnDisable() {
            StopCoroutine(tickCoroutine);
        }

        /// <summary>
        /// The loop never ends by itself and only stops when the coroutine is stopped. A frame that
        /// fails CanTick is skipped, but the loop keeps running.
        /// </summary>
        IEnumerator BeginTick() {
            while (true) {
                if (CanTick(actor)) {
                    Tick();
                }

                yield return null;
            }
        }

        /// <summary>
        /// The actor must both have a Health and report Alive before the turret ticks.
        /// </summary>
        bool CanTick(Actor actor) {
            if (actor.Health == null) { return false; }
            if (!actor.Alive) { return false; }
            return true;
        }

        void Tick() {
            // With no target there is no panning or aiming, so the neck and projectors keep their
            // last orientation.
            if (!camp.HasTarget()) { return; }

            var ent = camp.GetMainTarget();
            // Aims at the target's hit position, whereas the gizmo below marks the target's
            // transform position.
            var targetWorldPos = ent.GetAnyHitPosition();
            var deltaTime = Time.deltaTime;

            panning.Tick(deltaTime, targetWorldPos);

            foreach (var projector in projectors) {
                projector.LookTarget(targetWorldPos);
            }
        }

        public void Fire(Vector3 targetWorldPos) {
            foreach (var projector in projectors) {
                projector.FireBeam(targetWorldPos);
            }
        }

        /// <summary>
        /// Editor gizmo that draws a sphere at the current target. It returns early while camp is
        /// still unset and restores the previous gizmo color afterwards.
        /// </summary>
        public void OnDrawGizmos() {
            if (camp == null) { return; }
            if (!camp.HasTarget()) { return; }

            Vector3 targetWorldPos = camp.GetMainTarget().transform.position;
            var prevcol = Gizmos.color;
            Gizmos.color = targetGizmoColor;
            Gizmos.DrawSphere(targetWorldPos, targetGizmoRadius);
            Gizmos.color = prevcol;
        }
    }
}
