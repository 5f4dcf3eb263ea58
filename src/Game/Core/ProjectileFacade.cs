/*
 * Drives the visuals and sounds of a projectile actor. Fire, hit and floor effects come from pools
 * looked up by prefab name, trail particle systems are instantiated under a trail transform, and
 * the arrival sound is chosen by the launcher's entity type. Construct, run through Zenject
 * injection, resolves the pools and builds the trails. Awake caches the Actor and calls Clear,
 * which resets launcher data, restarts the trails and reactivates the model for reuse. The
 * Launcher setter records the id, type and start position that PlayHitEffect and PlayArriveSfx
 * later read.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Sounds;
using Assets.Game.Sounds.Channels;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Core
{
    [DefineCategory("trail", Pattern = "^trail_")]
    [DefineCategory("fire", Pattern = "^fire")]
    [DefineCategory("hit", Pattern = "^hit")]
    [DefineCategory("floor", Pattern = "^floor_")]
    public class ProjectileFacade : BaseBehaviour, IProjectileFacade
    {
        private Actor actor;

        /// <summary>
        /// Only the prefab's name is used here, as the pool key in Construct; this component never
        /// instantiates the prefab itself.
        /// </summary>
        [Comment("Use Effect Pool")]
        public GameObject hitEffectPrefab;

        [Comment("Use Effect Pool")]
        public GameObject floor_effectPrefab;
        private EffectPool floor_pool;

        [Comment("Use Effect Pool")]
        public GameObject fireEffectPrefab;
        private EffectPool firePool;
        private BaseEffect fireEffect;

        public GameObject[] trail_prefabs;

        /// <summary>
        /// Parent for the instantiated trails; Construct falls back to this object's transform when
        /// it is unset. This is a separate field from trailTr, which backs TrailTransform.
        /// </summary>
        public Transform trail_tr;

        /// <summary>
        /// Parallel to trail_prefabs. A null prefab leaves a null slot, which Clear and StopTrail
        /// skip.
        /// </summary>
        private CombinedParticleSystem[] trail_ps;

        private int launcherId;
        public int LauncherId { get { return launcherId; } }

        private EntityType launcherEntityType;

        private Entity _launcher = null;

        /// <summary>
        /// Takes a snapshot at assignment: the launcher's current position, id and type. Later
        /// moves of the launcher are not seen. value must not be null; Clear resets these fields
        /// instead.
        /// </summary>
        public Entity Launcher
        {
            set
            {
                _launcher = value;
                _launcherInitialPosition = value.transform.position;
                launcherId = value.UniqueID;
                launcherEntityType = value.EntityType;
            }
        }

        private Vector3 _launcherInitialPosition;

        public Vector3 LauncherInitialPosition { get { return _launcherInitialPosition; } }

        private EffectPool hitPool;
        private BaseEffect hitEffect;

        /// <summary>
        /// The cached hitEffect is dropped the first time its GameObject is found inactive. From
        /// then on this reports false, even if that object is reactivated.
        /// </summary>
        public bool IsHitEffectPlayingRemain
        {
            get
            {
                if ((hitEffect != null) && !hitEffect.gameObject.activeSelf)
                {
                    hitEffect = null;
                }
                return (hitEffect != null);
            }
        }

        private MeleeHitChannel meleeHitChannel;

        /// <summary>
        /// If a pool is missing, the assertion logs and the pool stays null, which turns that
        /// effect off at play time. trail_prefabs must be non-null.
        /// </summary>
        [Inject]
        public void Construct(EffectPoolGroup poolgroup, MeleeHitChannel meleeHitChannel)
        {
            this.meleeHitChannel = meleeHitChannel;

            if (hitEffectPrefab != null)
            {
                var poolname = hitEffectPrefab.name;
                hitPool = poolgroup.GetPool(poolname);
                if (hitPool == null)
                {
                    Debug.Assert(false, "Cannot find Effect pool, {0}", poolname);
                }
            }

            if (fireEffectPrefab != null)
            {
                var poolname = fireEffectPrefab.name;
                firePool = poolgroup.GetPool(poolname);
                if (firePool == null)
                {
                    Debug.Assert(false, "Cannot find Effect pool, {0}", poolname);
                }
            }

            if (trail_tr == null)
            {
                trail_tr = transform;
            }

            trail_ps = new CombinedParticleSystem[trail_prefabs.Length];
            for (int i = 0; i < trail_prefabs.Length; i++)
            {
                var prefab = trail_prefabs[i];
                if (prefab == null)
                {
                    continue;
                }

                var go = Instantiate(prefab) as GameObject;
                go.SetParent(trail_tr);
                var cp = CombinedParticleSystem.FromGameObject(go);
                trail_ps[i] = cp;
            }

            if (floor_effectPrefab != null)
            {
                var poolname = floor_effectPrefab.name;
                floor_pool = poolgroup.GetPool(poolname);
                Debug.Assert(floor_pool != null);
            }
        }

        [SerializeField]
        private Transform modelTr;
        public Transform ModelTransform { get { return modelTr; } }

        [SerializeField]
        private Transform shadowTr;
        public Transform ShadowTransform { get { return shadowTr; } }

        [SerializeField]
        private Transform trailTr;
        public Transform TrailTransform { get { return trailTr; } }

        [SerializeField]
        private float _lifetimeAfterArrive;

        private void Awake()
        {
            actor = gameObject.MustGetComponent<Actor>();
            Clear();
        }

        /// <summary>
        /// Fills modelTr and shadowTr from children named "Model" and "Shadow", but only when they
        /// are unset.
        /// </summary>
        [Show]
        private void AutoConnect()
        {
            if (modelTr == null)
            {
                modelTr = transform.FindChild("Model");
            }
            if (shadowTr == null)
            {
                shadowTr = transform.FindChild("Shadow");
            }
        }

        /// <summary>
        /// Resets the launcher fields to -1, None and zero, and moves the object to the origin
        /// through the InitialPosition setter. It then restarts the trails and reactivates the
        /// model and shadow, undoing StopTrail. Trails are skipped while trail_ps is still null,
        /// before Construct has built them.
        /// </summary>
        public void Clear()
        {
            launcherId = -1;
            launcherEntityType = EntityType.None;
            _launcher = null;
            InitialPosition = Vector3.zero;
            _launcherInitialPosition = Vector3.zero;

            if (trail_ps != null)
            {
                foreach (var cp in trail_ps)
                {
                    if (cp != null)
                    {
                        cp.Play();
                    }
                }
            }

            if (modelTr != null)
            {
                modelTr.gameObject.SetActive(true);
            }
            if (shadowTr != null)
            {
                shadowTr.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The target's custom hit effect replaces the pooled one when it can spawn, but only if
        /// this projectile has a hit pool. The floor effect is placed under the projectile at y = 0
        /// and scaled uniformly by the launcher troop's fProjectileScale; for example, 1.5 gives
        /// (1.5, 1.5, 1.5).
        /// </summary>
        public void PlayHitEffect(Actor target)
        {
            if (hitPool != null)
            {
                if ((target != null) && target.CustomHitEffect.CanSpawn())
                {
                    hitEffect = target.CustomHitEffect.Spawn(actor.transform);
                }
                else
                {
                    hitEffect = hitPool.Spawn(actor.Transform.position, actor.Transform.rotation);
                }
            }


            if (floor_pool != null)
            {
                var p = actor.transform.position;
                p.y = 0;
                var effect = floor_pool.Spawn(p);

                var troopdata = EntityDataTable.Instance.GetTroop(this.launcherEntityType);
                float scale = troopdata.fProjectileScale;

                var v3 = new Vector3(scale, scale, scale);
                effect.SetChildrenScale(v3);
            }
        }

        public void PlayFireEffect()
        {
            if (firePool == null) { return; }
            fireEffect = firePool.Spawn(actor.Transform);
        }

        public void StopTrail()
        {
            if (trail_ps != null)
            {
                foreach (var cp in trail_ps)
                {
                    if (cp != null)
                    {
                        cp.Stop();
                    }
                }
            }
        }


        /// <summary>
        /// Picks the clip by launcher category: troops use their audio type's projectileHit clip,
        /// and player or opponent towers use their side's bomb clip. With no clip, melee
        /// projectiles fall back to the melee hit channel; otherwise nothing plays.
        /// </summary>
        public void PlayArriveSfx()
        {
            AudioClip clip = null;
            if (EntityTypeExtensions.TroopUnitTypeSet.Contains(this.launcherEntityType))
            {
                var data = EntityDataTable.Instance.GetTroop(this.launcherEntityType);
                var audioType = new TroopEntryWrapper(data).audio;
                clip = AudioClipRegistry.Instance.Troops
                    .Clips(audioType).projectileHit;
            }
            else if (EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains(this.launcherEntityType))
            {
                clip = AudioClipRegistry.Instance.Towers.ForPlayer().bomb;
            }
            else if (EntityTypeExtensions.OpponentTowerUnitTypeSet.Contains(this.launcherEntityType))
            {
                clip = AudioClipRegistry.Instance.Towers.ForOpponent().bomb;
            }


            var pos = actor.transform.position;


            if (clip != null)
            {
                var service = SFXServiceLocator.GetService();
                service.Play_CombatSfx(clip, pos);
            }
            else if (actor.ProjectileEntryWrapper.melee)
            {
                this.meleeHitChannel.PlayAt(pos);
            }
        }

        public float LifetimeAfterArrive { get { return _lifetimeAfterArrive; } }

        /// <summary>
        /// Setting this also moves the projectile, so Clear's reset to zero places the object at
        /// the world origin.
        /// </summary>
        public Vector3 InitialPosition
        {
            get { return _initialPosition; }
            set
            {
                _initialPosition = value;
                transform.position = value;
            }
        }

        private Vector3 _initialPosition;
    }
}
