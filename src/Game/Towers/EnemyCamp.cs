/*
 * Opponent tower component that ties together a camp's parts on one GameObject. Awake collects the
 * Actor, BeamTurret, destroyed-model swapper, build and destroy effects, and an optional
 * troop-spawn receiver. The main target is set from outside and read by BeamTurret every frame,
 * and FireBeam forwards to that turret. When the receiver exists, the camp subscribes to system
 * events and plays the receiver's effect whenever an opponent troop spawns. The color effect is
 * looked up lazily and used both for looping tints and for single hit blinks.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Main;
using UnityEngine;
using Assets.Game.Stages;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Towers {
    internal class EnemyCamp : BaseBehaviour, ITower {
        BeamTurret turret;
        TowerDestroyedModelSwapper destroyedModelSwapper;
        TroopSpawnEventReceiver troopSpawnEventReceiver;
        BuildEffect buildEffect;
        TowerDestroyEffect destroyEffect;
        Actor actor;

        [SerializeField]
        Entity targetEnt;

        void Awake() {
            actor = gameObject.MustGetComponent<Actor>();
            turret = gameObject.MustGetComponent<BeamTurret>();
            destroyedModelSwapper = gameObject.MustGetComponent<TowerDestroyedModelSwapper>();
            // Uses GetComponent because the receiver is optional. Whether it is present decides if
            // the camp subscribes to system events.
            troopSpawnEventReceiver = gameObject.GetComponent<TroopSpawnEventReceiver>();
            buildEffect = gameObject.MustGetComponent<BuildEffect>();
            destroyEffect = gameObject.MustGetComponent<TowerDestroyEffect>();
        }

        bool SystemEventDispatcherRequired {
            get {
                if( troopSpawnEventReceiver != null ) return true;
                return false;
            }
        }

        /// <summary>
        /// Subscribes in Start rather than Awake, so the receiver lookup done in Awake has already
        /// run.
        /// </summary>
        void Start() {
            if( SystemEventDispatcherRequired ) {
                SystemEventDispatcher.Instance.OnSystemEvent += OnSystemEvent;
            }
        }

        void OnSystemEvent (SystemEvent evt) {
            if( evt.evt == SystemEventType.Combat_OpponentTroopSpawned ) {
                troopSpawnEventReceiver.PlayEffect();
            }
        }

        /// <summary>
        /// Unsubscribes only under the same condition Start used to subscribe, and skips it when
        /// the dispatcher Instance is null.
        /// </summary>
        void OnDestroy() {
            var dispatcher = SystemEventDispatcher.Instance;
            if( dispatcher != null && SystemEventDispatcherRequired ) {
                SystemEventDispatcher.Instance.OnSystemEvent -= OnSystemEvent;
            }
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
        /// Plays the death sound at the actor's hit position, then swaps in the destroyed model,
        /// then plays the destroy effect.
        /// </summary>
        [Show]
        public void PlayDestroyEffect() {
            TowerHelper.PlayDestroySfx(actor);
            destroyedModelSwapper.Swap();
            destroyEffect.Play();
        }

        public void FireBeam(Vector3 targetWorldPos) {
            turret.Fire(targetWorldPos);
        }

        public void Clear() {}

        public BuildEffect GetBuildEffect() {
            return buildEffect;
        }

        /// <summary>
        /// Cached on first access from the ActorColorEffect on this object, so later calls skip the
        /// component lookup.
        /// </summary>
        ActorColorEffect _blinkEffect;
        ActorColorEffect BlinkEffect {
            get {
                if( _blinkEffect == null ) {
                    _blinkEffect = gameObject.MustGetComponent<ActorColorEffect>();
                }

                return _blinkEffect;
            }
        }

        /// <summary>
        /// When b is true the effect for type is added as a looping effect. When b is false that
        /// effect is removed.
        /// </summary>
        public void SetEnable_ColorEffect(ActorColorType type, bool b) {
            if( BlinkEffect == null ) { return; }

            if( b ) {
                // Loops until SetEnable_ColorEffect(type, false) removes it.
                BlinkEffect.Add(type, loopcount: int.MaxValue);
            }
            else {
                BlinkEffect.Remove(type);
            }
        }

        public void OnDamaged() {
            if( BlinkEffect == null ) { return; }

            // A single blink.
            BlinkEffect.Add(ActorColorType.OpponentTowerHitBlink, loopcount: 1);
        }
    }
}
