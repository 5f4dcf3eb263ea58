/*
 * Holds a game actor's combat and movement stats and runs its state machine on a coroutine.
 * Construct picks one of the ResetForEditorAndRuntime overloads from the entity type. Troop and
 * projectile rows go through ResetCommonAttribute and AssignByEntryAccessor, while towers take a
 * TowerStats directly. Range, speed and gravity are stored as integer hundredths and read back as
 * floats through properties. OnSpawned builds the fire cooldown timer and clears the helper
 * facades, OnPostReset starts the think loop, and OnDespawned removes the timer and stops the
 * loop. Inspector buttons add physics components and load level-1 stats in the editor.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.QuaneRio;
using Assets.QuaneRio.Utils;
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Entities;
using Assets.Game.Effects;
using Assets.Game.Stages;
using Assets.Game.Players;
using Assets.Game.AI.Actors;
using Assets.Game.AI.Steering;
using Assets.Game.Towers;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Core
{
	/// <summary>
	/// Actor 타입의 외형과 특성을 나타낸다.
	/// </summary>
	[Serializable]
	public class Actor : Entity
	{
		[SerializeField]
		protected int damage;
		[SerializeField]
		protected int _defense;
		/// <summary>
		/// Range, speed and gravity fields hold values times 100; AttackRange, DetectRange,
		/// MaxSpeed and Gravity divide by 100, so 250 reads as 2.5 units.
		/// </summary>
		[SerializeField]
		protected int attackRangeScaled;
		[SerializeField]
		protected int detectRangeScaled;
		[SerializeField]
		protected int speedScaled;
		/// <summary>
		/// Zero or negative counts as unset, and the HitSpeedMilliseconds getter then returns a
		/// fixed fallback so HitSpeedSeconds stays positive.
		/// </summary>
		[SerializeField]
		private int _hitSpeedMilliseconds;
		[SerializeField]
		protected int cost;
		[HideInInspector]
		protected int count;
		[SerializeField]
		protected int gravityScaled;
		[SerializeField]
		private RageCalculator rage = new RageCalculator();
		[SerializeField]
		private List<EntityType> projectileTypes = new List<EntityType>(4);
		private ProjectileDataEntry _projectileEntry;
		private TroopDataEntry _troopEntry;
		[SerializeField]
		private CustomEffectSpawner customHitEffect;
		[SerializeField]
		private CustomEffectSpawner customAttackEffect;
		public Entity targetEnt;
		[SerializeField]
		private bool _isHittable = true;
		[SerializeField]
		private bool _isPickable;
		[SerializeField]
		private bool _isSpawnVoicePlayable = true;
		/// <summary>
		/// Set on first access, so KnownTransforms calls GetComponent once and caches the result
		/// even when it is null.
		/// </summary>
		private bool knownTransfromsInitialized;
		private KnownActorTransforms knownTrs;
		/// <summary>
		/// These start as shared no-op instances so callers never get null; the matching properties
		/// replace them with a real component on first access when the object has one.
		/// </summary>
		private IProjectileFacade projectileFacade = DummyProjectileFacade.Instance;
		private ITroopFacade troopFacade = DummyTroopFacade.Instance;
		private ITower tower = DummyTower.Instance;
		/// <summary>
		/// Created in OnSpawned and removed and nulled in OnDespawned; the HitSpeedMilliseconds
		/// setter checks for null because of this.
		/// </summary>
		public SecondCooltimer fireTimer;
		private ActorStateMachineHolder actorStateMachineHolder;
		/// <summary>
		/// These flags make each facade lookup run only once, even when it finds nothing.
		/// </summary>
		private bool projectileFacadeInitialized;
		private bool troopFacadeInitialized;
		private bool towerInitialized;
		private HighLowPolygonMesh highLowPolygon;
		
		#region ThinkStateMachine

		/// <summary>
		/// Seconds between state-machine updates per category; GetThinkInterval maps any other
		/// category to the troop rate.
		/// </summary>
		private const float TowerThinkInterval = 0.2f;
		private const float TroopThinkInterval = 0.1f;
		private const float ProjectileThinkInterval = 0.1f;
		/// <summary>
		/// Built on the first think cycle and then reused, so the sleep length is fixed by the
		/// category at that moment.
		/// </summary>
		private WaitForSeconds thinkSleep;
		private Coroutine thinkCoroutine;
		#endregion

		#region INSPECTADFOR_EDITOR
		private PhysicMaterial troopMaterial;
		#endregion

		#region PROPERTIES

		public RageCalculator Rage {
			get { return this.rage; }
		}

		public int Damage {
			get { return this.damage; }
			set { this.damage = value; }
		}

		public int Defense {
			get { return this._defense; }
			set { this._defense = value; }
		}

		public float AttackRange {
			get { return (float)(this.attackRangeScaled/100.0); }
		}

		public float DetectRange {
			get { return (float)(this.detectRangeScaled/100.0); }
		}

		/// <summary>
		/// Only the first projectile type is exposed; an empty list yields None instead of
		/// throwing.
		/// </summary>
		public EntityType ProjectileType {
            get
            {
                if (this.projectileTypes.Count == 0) {
                    return EntityType.None;
                }
                return this.projectileTypes[0];
            }
		}

        public int GetProjectileCount() {
            return this.projectileTypes.Count;
        }

        /// <summary>
        /// No bounds check, so idx must be below GetProjectileCount().
        /// </summary>
        public EntityType GetProjectile(int idx) {
            return this.projectileTypes[idx];
        }

		public int SpeedScaled {
			 get { return this.speedScaled; }
			 set { this.speedScaled = value; }
		}

		public float DefaultMaxSpeed {
			get { return speedScaled/100f; }
		}

		public float MaxSpeed {
			get { return speedScaled/100f; }
		}

		public int HitSpeedMilliseconds {
			get {
				if (this._hitSpeedMilliseconds <= 0) {
					return 1234;
				}
				return this._hitSpeedMilliseconds;
			}
			// The new value always goes into the field, but it reaches the cooldown only when a
			// timer with a clock exists. The timer is then marked ready, so the change takes
			// effect at once. Before OnSpawned only the field changes, and OnSpawned reads it
			// later.
			set {
				this._hitSpeedMilliseconds = value;
				if (null != this.fireTimer
				    && null != this.fireTimer.Timer
				    && this.fireTimer.Timer.HasClock()
				) {
					this.fireTimer.ChangeCooltime(this.HitSpeedSeconds);
					this.fireTimer.SetReady();
				}
			}
		}

		public float HitSpeedSeconds {
			// For example, 1500 ms gives 1.5 s.
			get { return this.HitSpeedMilliseconds*0.001f; }
		}

		public int Cost {
			get { return this.cost; }
		}

		public int Count {
			get { return this.count; }
		}
		public float Gravity {
			get { return this.gravityScaled / 100f; }
		}

		public ProjectileEntryWrapper ProjectileEntryWrapper { get; private set; }
		public ProjectileDataEntry ProjectileEntry {
			get { return this._projectileEntry; }
			// Each assignment rebuilds the wrapper, so ProjectileEntryWrapper always matches the
			// latest entry.
			set {
                this._projectileEntry = value;
                this.ProjectileEntryWrapper = new ProjectileEntryWrapper(value);
			}
		}

		public TroopEntryWrapper TroopEntryWrapper { get; private set; }
		public TroopDataEntry TroopEntry {
			get { return this._troopEntry; }
			set {
                this._troopEntry = value;
                this.TroopEntryWrapper = new TroopEntryWrapper(value);
			}
		}

		/// <summary>
		/// Falls back to a shared no-op spawner when none is assigned, so callers can spawn effects
		/// without a null check.
		/// </summary>
		public IEffectSpawner CustomHitEffect {
			get {
				if (null != this.customHitEffect) {
					return this.customHitEffect;
				}
				return DummyEffectSpawner.Instance;
			}
		}

		public IEffectSpawner CustomAttackEffect {
			get {
				if (null != this.customAttackEffect) {
					return this.customAttackEffect;
				}
				return DummyEffectSpawner.Instance;
			}
		}

		/// <summary>
		/// Construct's two tower branches look up their entity type here to choose a state machine.
		/// A tower type therefore needs an entry in this table.
		/// </summary>
		private static readonly TinyDictionary<EntityType, ActorStateMachineType> stateMachineMappingTable = new TinyDictionary<EntityType, ActorStateMachineType>(ObralinUtils.EnumComparer<EntityType>.Instance) {
			{ EntityType.Tower01, ActorStateMachineType.TowerCommander },
			{ EntityType.TowerOpponent01, ActorStateMachineType.TowerEnemyCamp },
			{ EntityType.TowerOpponent02, ActorStateMachineType.TowerEnemyCamp },
			{ EntityType.TowerOpponent03, ActorStateMachineType.TowerEnemyCamp },
		};

		public bool IsHittable {
			get { return this._isHittable; }
			set { this._isHittable = value; }
		}

		public bool IsSpawnVoicePlayable {
			get { return this._isSpawnVoicePlayable; }
			set { this._isSpawnVoicePlayable = value; }
		}

		public bool IsPickable {
			get { return this._isPickable; }
			set { this._isPickable = value; }
		}

		public KnownActorTransforms KnownTransforms {
            get
            {
                if (false == this.knownTransfromsInitialized) {
                    this.knownTransfromsInitialized = true;
                    this.knownTrs = this.GetComponent<KnownActorTransforms>();
                }
                return this.knownTrs;
            }
		}

		public ActorStateMachineHolder StateMachineHolder {
			get { return this.actorStateMachineHolder; }
		}

		/// <summary>
		/// Dereferences the holder directly, so it throws until CacheComponentReferences, Construct
		/// or AssignByEntryAccessor has fetched it.
		/// </summary>
		public ActorStateMachine StateMachine {
			get { return this.actorStateMachineHolder.StateMachine; }
		}

		public IProjectileFacade ProjectileFacade {
			get {
				if (false == this.projectileFacadeInitialized) {
					this.projectileFacadeInitialized = true;
					// Checking HasComponent first leaves the dummy in place when the component is
					// absent.
					if (this.gameObject.HasComponent<ProjectileFacade>()) {
						this.projectileFacade = this.GetComponent<ProjectileFacade>();
					}
				}
				return projectileFacade;
			}
		}

		public ITroopFacade TroopFacade {
			get {
				if (false == this.troopFacadeInitialized) {
					this.troopFacadeInitialized = true;
					if (this.gameObject.HasComponent<TroopFacade>()) {
						this.troopFacade = this.GetComponent<TroopFacade>();
					}
				}
				return this.troopFacade;
			}
		}

		public ITower Tower {
			get {
				if (false == this.towerInitialized) {
					this.towerInitialized = true;
					// Looked up by interface, so any component implementing ITower qualifies.
					var temp = this.GetComponent<ITower>();
					if (null != temp) {
						this.tower = temp;
					}
				}
				return this.tower;
			}
		}

		public HighLowPolygonMesh HighLowPolygon {
			get { return this.highLowPolygon; }
		}
		#endregion

		#region INITIALIZATION

		/// <summary>
		/// Zenject calls this on injection. Troop and projectile branches load their table row at
		/// level 1 with no override. Tower branches first reset the state machine from the mapping
		/// table, then apply a TowerStats whose fields all hold one fixed constant. None or unknown
		/// types only raise a debug assertion and leave the stats as they were.
		/// </summary>
		[Inject]
		public void Construct() {
			var et = this.entityType;
			const int level = 1;
			EntityDataTable tb = EntityDataTable.Instance;

			// Fetched before branching because the tower branches use the holder at once.
			this.actorStateMachineHolder = this.GetComponent<ActorStateMachineHolder>();
			if (EntityTypeExtensions.PlayerTroopUnitTypeSet.Contains(et)) {
				// Each branch asserts that set membership agrees with the enum name's prefix.
				Debug.Assert(et.ToString().StartsWith("TroopBase"));
				TroopDataEntry troop = tb.GetTroop(et);
				ResetForEditorAndRuntime(troop, null, level);
			} else if (EntityTypeExtensions.OpponentTroopBossUnitTypeSet.Contains(et)) {
				Debug.Assert(et.ToString().StartsWith("TroopOpponentBoss"));
				TroopDataEntry troop = tb.GetTroop(et);
				ResetForEditorAndRuntime(troop, null, level);
			} else if (EntityTypeExtensions.OpponentTroopMinionUnitTypeSet.Contains(et)) {
				Debug.Assert(et.ToString().StartsWith("TroopOpponentMinion"));
				TroopDataEntry troop = tb.GetTroop(et);
				ResetForEditorAndRuntime(troop, null, level);
			} else if (EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains(et)) {
				Debug.Assert(et.ToString().StartsWith("Tower"));
				var smType = stateMachineMappingTable[this.EntityType];
				this.actorStateMachineHolder.ResetStateMachine(smType);

				var s = new TowerStats {
					attackRange = 1234,
					damage = 1234,
					defense = 1234,
					health = 1234,
					hitSpeed = 1234,
				};
				ResetForEditorAndRuntime(s, level);
			} else if (EntityTypeExtensions.OpponentTowerUnitTypeSet.Contains(et)) {
				Debug.Assert(et.ToString().StartsWith("TowerOpponent"));
				var smType = stateMachineMappingTable[this.EntityType];
				this.actorStateMachineHolder.ResetStateMachine(smType);

				var s = new TowerStats {
					attackRange = 1234,
					damage = 1234,
					defense = 1234,
					health = 1234,
					hitSpeed = 1234,
				};
				ResetForEditorAndRuntime(s, level);
			} else if (EntityTypeExtensions.ProjectileTypeSet.Contains(et)) {
				Debug.Assert(et.ToString().StartsWith("Projectile"));
				ProjectileDataEntry projectile = tb.GetProjectile(et);
				ResetForEditorAndRuntime(projectile, level);
			} else if (et == EntityType.None) {
				Debug.Assert(false, "{0} has none entity type", this.name);
			} else {
				Debug.Assert(false, "{0} has unknown entity type", this.name);
			}
		}

		/// <summary>
		/// Called at the start of ResetCommonAttribute, so stats from an earlier pooled use are
		/// zeroed before the new type's data is loaded.
		/// </summary>
		public override void Clear() {
			base.Clear();

			this.damage = 0;
			this._defense = 0;
			speedScaled = 0;
			attackRangeScaled = 0;
			detectRangeScaled = 0;
			this.projectileTypes.Clear();
			this.targetEnt = null;
			IsHittable = true;
			IsPickable = true;
			IsSpawnVoicePlayable = true;
		}

		#endregion

		#region STATE_MACHINE

		/// <summary>
		/// 정기적인 간격으로 상태 기계를 갱신한다.
		/// </summary>
		private void ThinkStateMachine(float dt) {
			// Skips the update when the holder has no state machine yet.
			if (null != this.StateMachine) {
				this.StateMachine.Update(dt);
			}

			// After each think, the physics speed of non-tower actors is clamped to MaxSpeed, so
			// the state logic cannot push them past their stat.
			if (Category != EntityCategory.Tower) {
				PhysicsComponent.TruncateSpeed(MaxSpeed);
			}
		}

		private float GetThinkInterval(EntityCategory category) {
			switch (category) {
			case EntityCategory.Tower:
				return TowerThinkInterval;
			case EntityCategory.Troop:
				return TroopThinkInterval;
			case EntityCategory.Projectile:
				return ProjectileThinkInterval;
			default:
				return TroopThinkInterval;
			}
		}
		/// <summary>
		/// Waits one frame at a time until a team is assigned, then loops forever, passing the real
		/// seconds since the previous think as dt. A negative difference skips that update but
		/// still moves prevTime forward.
		/// </summary>
		private IEnumerator BeginThink() {
			while (true) {
				if (Team != Team.Empty) {
					break;
				}
				yield return null;
			}

			// Starting from the current time makes the first dt zero.
			var prevTime = Time.time;

			while (true) {
				var currTime = Time.time;

				float diff = currTime-prevTime;
				if (0 <= diff) {
					ThinkStateMachine(diff);
				}

				prevTime = currTime;

				if (null == thinkSleep) {
					float sleepTime = GetThinkInterval(Category);
					thinkSleep = new WaitForSeconds(sleepTime);
				}
				yield return thinkSleep;
			}
		}

		#endregion

		/// <summary>
		/// Forwards telegrams to the state machine and throws if the holder is missing.
		/// </summary>
		public override bool HandleMessage(Telegram msg) {
			return this.StateMachine.HandleMessage(msg);
		}

		/// <summary>
		/// Copies stats from the accessor. Damage, defense and health are scaled by the level
		/// calculator for this entity type, and the other values are copied as they are.
		/// HitSpeedMilliseconds is set through the property, so an existing fire timer picks up the
		/// change.
		/// </summary>
		private void AssignByEntryAccessor(IEntityEntryAccessor accessor, int lv) {
			this.level = lv;
			ILevelCalculator lvCalc = LevelCalculatorFactory.Get(this.entityType);

			// 게임오브젝트 생성시간 최소화를 위해서 반드시 필요한 정보만 할당한다.
			this.cost = accessor.Cost;
			this.count = accessor.Count;

			int unTempDamage = accessor.Damage;
			this.damage = lvCalc.CalcStatus(lv, unTempDamage);

			int unTempDefense = accessor.Defense;
			this.Defense = lvCalc.CalcStatus(lv, unTempDefense);
			this.speedScaled = accessor.SpeedScaled;
			this.gravityScaled = accessor.GravityScaled;
			this.HitSpeedMilliseconds = accessor.HitSpeedMilliseconds;
			this.detectRangeScaled = accessor.DetectRangeScaled;
			this.attackRangeScaled = accessor.AttackRangeScaled;
			// The accessor's single projectile type replaces any list left by an earlier reset.
			this.projectileTypes.Clear();
			this.projectileTypes.Add(accessor.ProjectileType);

			// Only scene instances are renamed; prefab assets keep their asset names.
			if (false == gameObject.IsPrefab()) {
				this.name = accessor.Name;
			}

			int tempHealth = accessor.Health;
			int healt = lvCalc.CalcStatus(lv, tempHealth);
			// Current and maximum health both start at the leveled value.
			this.InitializeHealth(healt, healt);

			var smType = accessor.FSM;
			// A state machine is created only when the holder has none, so a pooled object keeps
			// the machine built on its first reset.
			if (smType != ActorStateMachineType.None) {
                if (null == this.actorStateMachineHolder) {
                    this.actorStateMachineHolder = this.GetComponent<ActorStateMachineHolder>();
                }
                if (null == this.actorStateMachineHolder.StateMachine) {
					this.actorStateMachineHolder.ResetStateMachine(smType);
                }
			}

			InfoLabel.Level = lv;
		}

		private void ResetCommonAttribute<T>(string key, T entry, int lv) {
			Clear();

			EntityType et = EntityTypeExtensions.KeyToType(key);
			// An unknown key only triggers an assertion; None is still stored as the entity type
			// and loading continues.
			if (et == EntityType.None) {
				Debug.Assert(EntityType.None != et, "invalid entity type : " + key);
			}
			this.entityType = et;
			EntityEntryAccessor accessor = EntityEntryAccessorFactory.Instance.Get(et);
			AssignByEntryAccessor(accessor, lv);
		}

		/// <summary>
		/// Towers skip the accessor path and take TowerStats values without level scaling. Detect
		/// range is copied from attack range. Projectile types come from the data table's related
		/// list, so a tower can hold several. Clear is not called first, so fields not set here
		/// keep their earlier values.
		/// </summary>
		public void ResetForEditorAndRuntime(TowerStats stats, int lv) {
			this.level = lv;
			this.InitializeHealth(stats.health, stats.health);
			this.damage = stats.damage;
			this.Defense = stats.defense;
			this.attackRangeScaled = stats.WorldScaleAttackRange;
			this.HitSpeedMilliseconds = stats.hitSpeed;
			this.projectileTypes.Clear();
			this.projectileTypes.AddRange(EntityDataTable.Instance.GetRelatedProjectileTypes(this.EntityType));
			this.detectRangeScaled = this.attackRangeScaled;
			InfoLabel.Level = lv;
		}


		/// <summary>
		/// The entry is stored first, then the common stats load, then speed, attack range and
		/// gravity are multiplied by the world scale. The int cast truncates: 150 at scale 0.5
		/// gives 75, and 155 gives 77.
		/// </summary>
		public void ResetForEditorAndRuntime(ProjectileDataEntry entry, int lv) {
			this.ProjectileEntry = entry;
			this.ResetCommonAttribute(entry.sKey, entry, lv);
			var worldScale = SceneScale.WorldScale;
			this.speedScaled = (int)(this.speedScaled * worldScale);
			this.attackRangeScaled = (int)(this.attackRangeScaled * worldScale);
			this.gravityScaled = (int)(this.gravityScaled * worldScale);
		}

		/// <summary>
		/// When an override is given, each getter gets the loaded table value and returns the value
		/// to use. World scale is applied afterwards, so overrides work on unscaled numbers. Unlike
		/// the projectile path, gravity is not world-scaled here.
		/// </summary>
		public void ResetForEditorAndRuntime(TroopDataEntry entry, TroopStatsOverride overrideModel, int lv) {
			this.TroopEntry = entry;
			this.ResetCommonAttribute(entry.sKey, entry, lv);
			if (null != overrideModel) {
				int health = overrideModel.GetHealth((int)this.Health.Value);
				this.InitializeHealth(health, health);
				this.HitSpeedMilliseconds = overrideModel.GetHitSpeed(this._hitSpeedMilliseconds);
				this.damage = overrideModel.GetDamage(this.damage);
				this.Defense = overrideModel.GetDefense(this.Defense);
				this.attackRangeScaled = overrideModel.GetAttackRange(this.attackRangeScaled);
				this.detectRangeScaled = overrideModel.GetDetectRange(this.detectRangeScaled);
				this.speedScaled = overrideModel.GetSpeed(this.speedScaled);
			}
			var worldScale = SceneScale.WorldScale;
			this.attackRangeScaled = (int)(this.attackRangeScaled * worldScale);
			this.detectRangeScaled = (int)(this.detectRangeScaled * worldScale);
			this.speedScaled = (int)(this.speedScaled * worldScale);
		}

		/// <summary>
		/// The Reset overloads are the runtime entry points: they load stats, then OnPostReset
		/// starts behaviour. The troop overload also resets the rage calculator once the new stats
		/// are in place.
		/// </summary>
		public void Reset(TowerStats stats, int lv) {
			ResetForEditorAndRuntime(stats, lv);
			OnPostReset();
		}

		public void Reset(ProjectileDataEntry settings, int lv) {
			ResetForEditorAndRuntime(settings, lv);
			OnPostReset();
		}

		public void Reset(TroopDataEntry settings, TroopStatsOverride overrideModel, int lv) {
			this.ResetForEditorAndRuntime(settings, overrideModel, lv);
			this.Rage.Reset(this);
			OnPostReset();
		}
		#region POOL_CALLBACK

		/// <summary>
		/// Runs each time the object is taken from the pool. It builds a fresh cooldown timer on
		/// the global clock and marks it ready so the first attack is not delayed. It then clears
		/// the three facades and registers the mesh with the world.
		/// </summary>
		public override void OnSpawned() {
			base.OnSpawned();

			//NOTE: 오브젝트 풀에서 꺼내는 방식이므로 기존 생성자, 소멸자부분에 처리되야하는것은 여기서 초기화한다.
			//      생성자에서는 타입을 가지지 않은걸로 판단해 처리할 수 없는 내용이 있다.
			SecondTimer timer;
			((ITimerFactory<SecondTimer>)Clock.Global).CreateTimer(out timer, false);
			// Uses the hit speed current at spawn; a later HitSpeedMilliseconds assignment updates
			// this timer through the property setter.
			this.fireTimer = new SecondCooltimer(timer, HitSpeedSeconds);
			this.fireTimer.SetReady();

			ProjectileFacade.Clear();
			TroopFacade.Clear();
			Tower.Clear();

			if (null != HighLowPolygon) {
				HighLowPolygon.RegisterWorld(this, World);
			}
		}

		/// <summary>
		/// The coroutine starts only when none is running, so repeated resets do not stack think
		/// loops. OnDespawned clears the handle so the next spawn can start it again.
		/// </summary>
		public void OnPostReset() {
            if (null != this.actorStateMachineHolder) {
                this.actorStateMachineHolder.OnSpawned();
            }
			if (null == thinkCoroutine) {
				thinkCoroutine = StartCoroutine(BeginThink());
			}
		}

		public override void OnDespawned() {
			base.OnDespawned();

			// The timer goes back to the global clock and is dropped, so OnSpawned builds a new
			// one next time.
			if (null != fireTimer) {
                Debug.Assert(null != fireTimer);
				Clock.Global.RemoveTimer(fireTimer.Timer);
				fireTimer = null;
			}

			if (null != HighLowPolygon) {
				this.highLowPolygon.UnregisterWorld();
			}

			if (null != this.actorStateMachineHolder) {
				this.actorStateMachineHolder.OnDespawned();
			}

			if (null != this.thinkCoroutine) {
				StopCoroutine(thinkCoroutine);
				this.thinkCoroutine = null;
			}
		}

		/// <summary>
		/// The holder and mesh are fetched only when still unset, so earlier references are kept.
		/// </summary>
		public override void CacheComponentReferences() {
			base.CacheComponentReferences();

			if (this.actorStateMachineHolder == null) {
                this.actorStateMachineHolder = this.GetComponent<ActorStateMachineHolder>();
			}

            if (highLowPolygon == null) {
                this.highLowPolygon = this.GetComponent<HighLowPolygonMesh>();
            }
		}
		#endregion

		#region INSPECTOR

		/// <summary>
		/// Editor button that takes the object name up to the first underscore as the type key, so
		/// "A_b" uses "A".
		/// </summary>
		[Show]
		private void ConfigureEntityType() {
			var name = this.name.Split('_')[0];
			this.EntityType = EntityTypeExtensions.KeyToType(name);
		}

		/// <summary>
		/// Editor button that adds the troop physics components, then loads level-1 stats for the
		/// troop named by the game object, with no override.
		/// </summary>
		[Show]
		private void ConfigureAsTroop() {
			AddComponents(EntityCategory.Troop, this);

			EntityType et = EntityTypeExtensions.KeyToTroop(gameObject.name);
			TroopDataEntry troop = EntityDataTable.Instance.GetTroop(et);
			ResetForEditorAndRuntime(troop, null, 1);
		}

		[Show]
		private void ConfigureAsProjectile() {
			AddComponents(EntityCategory.Projectile, this);

			EntityType et = EntityTypeExtensions.KeyToProjectile(gameObject.name);
			ProjectileDataEntry projectile = EntityDataTable.Instance.GetProjectile(et);
			ResetForEditorAndRuntime(projectile, 1);
		}

		/// <summary>
		/// A category without a case only logs a message and adds nothing.
		/// </summary>
		private void AddComponents(EntityCategory category, Actor actor) {
			var obj = actor.gameObject;
			switch (category) {
			case EntityCategory.Projectile:
				AddComponentsForProjectile(obj);
				break;
			case EntityCategory.Troop:
				AddComponentsForTroop(obj);
				break;
			case EntityCategory.Tower:
				AddComponentsForTower(obj);
				break;
			default:
				Debug.LogFormat("add components not implemented for {0}", category);
				break;
			}
		}

		/// <summary>
		/// Gives troops a sphere collider of radius 0.5 with the shared troop material. The
		/// rigidbody gets unit mass and drag, with rotation frozen on all axes and Y position
		/// frozen, so troops move only in the horizontal plane.
		/// </summary>
		private void AddComponentsForTroop(GameObject obj) {
			var actor = obj.MustGetComponent<Actor>();
			var col = obj.SafeGetComponent<SphereCollider>();
			col.radius = 0.5f;
			col.sharedMaterial = GetTroopMaterial();
			var steering = obj.SafeGetComponent<SteeringBehavioursHooks>();

			var rb = obj.SafeGetComponent<Rigidbody>();
			rb.mass = 1f;
			rb.drag = 1f;
			rb.angularDrag = 1f;
			rb.constraints = RigidbodyConstraints.FreezeRotationX
				| RigidbodyConstraints.FreezeRotationY
				| RigidbodyConstraints.FreezeRotationZ
				| RigidbodyConstraints.FreezePositionY
				;
		}

		private void AddComponentsForProjectile(GameObject obj) {
			var actor = obj.MustGetComponent<Actor>();
		}

		private void AddComponentsForTower(GameObject obj) {
			var actor = obj.MustGetComponent<Actor>();
			var col = obj.SafeGetComponent<SphereCollider>();
			col.radius = 0.5f;
			col.sharedMaterial = GetTroopMaterial();
		}

		/// <summary>
		/// Loads the material from its asset path on first use and caches it. Unity's object bool
		/// check also treats a destroyed material as missing, so it is reloaded.
		/// </summary>
		private PhysicMaterial GetTroopMaterial() {
			if (!this.troopMaterial) {
				this.troopMaterial = AssetFinder.FindComponent<PhysicMaterial>("Assets/GameAssets/PhysicMaterials/TroopMaterial.physicMaterial");
				Debug.Assert(this.troopMaterial != null, "cannot find {0}", "Assets/GameAssets/PhysicMaterials/TroopMaterial.physicMaterial");
			}
			return this.troopMaterial;
		}
		#endregion
	}
}
