using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Towers {
    /// <summary>
    /// The player's tank tower: a main turret (even shots) and a sub turret (odd shots) that aim at
    /// the main target every frame, and a hull that recoils when the main turret fires.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class CommanderTower : BaseBehaviour, ITower {
        public TurretSettings mainTurretSettings;
        public TurretSettings subTurretSettings;
        public TankBodySettings tankBodySettings;

        Turret mainTurret;
        Turret subTurret;
        TankBody tankBody;

        TowerDestroyedModelSwapper destroyedModelSwapper;
        BuildEffect buildEffect;
        TowerDestroyEffect destroyEffect;
        Actor actor;

        [SerializeField]
        Entity targetEnt;

        void Awake() {
            actor = gameObject.MustGetComponent<Actor>();
            destroyedModelSwapper = gameObject.MustGetComponent<TowerDestroyedModelSwapper>();
            buildEffect = gameObject.MustGetComponent<BuildEffect>();
            destroyEffect = gameObject.MustGetComponent<TowerDestroyEffect>();

            mainTurret = new Turret(this, mainTurretSettings);
            subTurret = new Turret(this, subTurretSettings);
            tankBody = new TankBody(this, tankBodySettings);
        }

        void Update() {
            // Aims at a hit position of the current target, as long as it lives.
            if (targetEnt != null) {
                var targetWorldPos = targetEnt.GetAnyHitPosition();
                mainTurret.SetTarget(targetWorldPos);
                subTurret.SetTarget(targetWorldPos);
            }

            var dt = Time.deltaTime;
            mainTurret.Tick(dt);
            subTurret.Tick(dt);
            tankBody.Tick(dt);
        }

        public void SetMainTarget(Entity ent) {
            targetEnt = ent;
        }

        public bool HasTarget() {
            return targetEnt != null;
        }

        public Entity GetMainTarget() {
            return targetEnt;
        }

        /// <summary>
        /// Both turrets must have finished their previous shot.
        /// </summary>
        public bool CanFire() {
            return mainTurret.CurrentState == Turret.StateType.Idle
                && subTurret.CurrentState == Turret.StateType.Idle;
        }

        /// <summary>
        /// Fires the main turret, recoils the hull and returns the muzzle position.
        /// </summary>
        public Vector3 FireMainTurret() {
            mainTurret.Fire();
            tankBody.Rebound(mainTurretSettings.fireDuration);
            return mainTurretSettings.fireTr.position;
        }

        /// <summary>
        /// Fires the sub turret and returns its muzzle position.
        /// </summary>
        public Vector3 FireSubTurret() {
            subTurret.Fire();
            return subTurretSettings.fireTr.position;
        }

        /// <summary>
        /// Order: sound, then model swap, then destroy effect.
        /// </summary>
        [Show]
        public void PlayDestroyEffect() {
            TowerHelper.PlayDestroySfx(actor);
            destroyedModelSwapper.Swap();
            destroyEffect.Play();
        }

        public void Clear() {
            targetEnt = null;
            mainTurret.UnsetTarget();
            subTurret.UnsetTarget();
        }

        public BuildEffect GetBuildEffect() {
            return buildEffect;
        }

        ActorColorEffect _blinkEffect;
        ActorColorEffect BlinkEffect {
            get {
                if (_blinkEffect == null) {
                    _blinkEffect = gameObject.MustGetComponent<ActorColorEffect>();
                }

                return _blinkEffect;
            }
        }

        public void SetEnable_ColorEffect(ActorColorType type, bool b) {
            if (BlinkEffect == null) { return; }

            if (b) {
                BlinkEffect.Add(type, loopcount: int.MaxValue);
            }
            else {
                BlinkEffect.Remove(type);
            }
        }

        public void OnDamaged() {
            if (BlinkEffect == null) { return; }

            BlinkEffect.Add(ActorColorType.Hover_PlayerTower, loopcount: 1);
        }

        void OnDrawGizmos() {
            if (mainTurret != null) { mainTurret.OnDrawGizmos(); }
            if (subTurret != null) { subTurret.OnDrawGizmos(); }
        }
    }
}
