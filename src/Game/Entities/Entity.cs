/*
 * Base MonoBehaviour for every game entity: tower, troop, projectile or spell. Zenject calls
 * Construct, which attaches the per-team status labels chosen by entity type, creates the shadow
 * and caches components. The world registers the entity on enable, detaches it on disable and
 * removes it on destroy. A unique id both names the entity in world messages and seeds its random
 * generator, and the id can be stashed and restored across pooling. Spawn and despawn hooks toggle
 * physics, steering, renderers, shadow and status bar.
 */
namespace Assets.Game.Entities
{
  using System;

  using Assets.QuaneRio.Service;
  using Assets.QuaneRio.Utils;
  using Assets.Game.AI.Steering;
  using Assets.Game.Core;
  using Assets.Game.Effects;
  using Assets.Game.Installers;
  using Assets.Game.UI.Combat.StatusBars;

  using UnityEngine;
  using UnityEngine.Events;

  using YounGenTech.HealthScript;

  using Zenject;

  using Vexe.Runtime.Types;

  using Assets.Game.AI;
  using Assets.Game.Stages;

  using Object = UnityEngine.Object;

  [DefineCategory("core", "uniqueId", "savedUniqueId", "team", "entityType", "level")]
  public class Entity : BaseBehaviour
  {
    /// <summary>
    /// -1 marks an entity with no assigned id; OnEnable registers the entity with the world only
    /// when the id is above 0.
    /// </summary>
    [ShowOnly]
    [SerializeField]
    private int uniqueId = -1;

    [HideInInspector]
    public IEntityPool Pool;

    [Header("Predefined Point")]

    [UnityEngine.SerializeField]
    private Transform[] firePositions;

    [UnityEngine.SerializeField]
    private Transform[] hitPositions;

    [Header("Configure Manually")]
    [SerializeField]
    protected EntityType entityType = EntityType.None;

    [SerializeField]
    private Vector3 entityInfoLocalPosition;

    [Header("Configure Automatically")]
    [SerializeField]
    private Team team = Team.None;

    private EntityCategory category = EntityCategory.None;

    [SerializeField]
    protected int level = 0;

    [HideInInspector]
    public WorldModel World;
    
    private IRandomGenerator randGen;

    [SerializeField]
    private int savedUniqueId;
    
    private ActorInformationLabel _infoLabel;
    private DiContainer container;
    private PhysicsComponent phycomp;
    private Transform tr;
    private Renderer[] renderers;
    private SteeringBehavioursHooks steeringHooks;
    protected Animator animatorComp;
    private AnimatorBinder _animatorBinder;
    protected Health healthComp;
    private bool initializeHealthComp_success = false;
    private EntityShadow shadow;
    
    /// <summary>
    /// Orders entities by ascending EntityType enum value, returning 0 for equal types, so it can
    /// be passed straight to List.Sort.
    /// </summary>
    public static readonly Comparison<Entity> EntitySorter = (a, b) =>
       {
         var atype = a.EntityType;
         var btype = b.EntityType;
         if (atype < btype)
         {
           return -1;
         }
         if (atype == btype)
         {
           return 0;
         }
         return 1;
       };
    
    public Vector3 GetFirePosition(int idx)
    {
      return this.GetPredefinedPosition(this.firePositions, idx, 0.25f);
    }

    public Vector3 GetAnyFirePosition()
    {
      return this.GetAnyPredefinedPosition(this.firePositions, 0.25f);
    }

    /// <summary>
    /// A null array or an index outside it falls back to the default point above the entity rather
    /// than throwing.
    /// </summary>
    private Vector3 GetPredefinedPosition(Transform[] trs, int idx, float defaultHeight)
    {
      if (trs == null || idx < 0 || idx >= trs.Length)
      {
        return this.ConvertToPredefinedPosition(null, defaultHeight);
      }
      return this.ConvertToPredefinedPosition(trs[idx], defaultHeight);
    }

    /// <summary>
    /// With two or more points, the choice depends on RandGenerator, which exists only once
    /// UniqueID has been set to a value other than -1.
    /// </summary>
    private Vector3 GetAnyPredefinedPosition(Transform[] trs, float defaultHeight)
    {
      // check if no predefined positions are assigned
      if (trs == null || trs.Length == 0)
      {
        return this.ConvertToPredefinedPosition(null, defaultHeight);
      }
      // check if single position is assigned
      if (trs.Length == 1)
      {
        return this.ConvertToPredefinedPosition(trs[0], defaultHeight);
      }
      
      // get any among multiple positions
      var randIdx = this.RandGenerator.Next(trs.Length);
      return this.ConvertToPredefinedPosition(trs[randIdx], defaultHeight);
    }

    /// <summary>
    /// Uses the cached Transform, which is only set in CacheComponentReferences, so Construct must
    /// have run first.
    /// </summary>
    private Vector3 ConvertToPredefinedPosition(Transform tr, float defaultHeight)
    {
      var pos = this.Transform.position;
      if (tr == null)
      {
        pos.y = defaultHeight;
        // Example: a defaultHeight of 0.25 and a WorldScale of 2 give a point 0.5 above the ground
        // at the entity's x and z.
        pos.y *= SceneScale.WorldScale;
        return pos;
      }
      return tr.position;
    }

    public Vector3 GetHitPosition(int idx)
    {
      return this.GetPredefinedPosition(this.hitPositions, idx, 0.25f);
    }

    public Vector3 GetAnyHitPosition()
    {
      return this.GetAnyPredefinedPosition(this.hitPositions, 0.25f);
    }

    
    public EntityType EntityType { 
      get { 
        return entityType;
      } 
      set{ 
        this.entityType = value;
      } 
    }

    /// <summary>
    /// At edit time only, a small red cube marks where the information labels will sit.
    /// </summary>
    private void OnDrawGizmos()
    {
      if (Application.isPlaying)
      {
        return;
      }

      var color = Color.red;
      var cubeSize = new Vector3(0.1f, 0.1f, 0.1f);

      Gizmos.color = color;
      Gizmos.DrawCube(this.transform.position + this.entityInfoLocalPosition, cubeSize);
    }

    /// <summary>
    /// Setting the team also shows the status bar through _infoLabel, so it must not be set before
    /// Construct has created the label.
    /// </summary>
    public Team Team
    { 
      get { 
        return team;
      }
      set {
        team = value;
        this.ShowStatusBar(value);
      }
    }
    
    public Team OtherTeam { get { return this.team.OtherTeam(); } }

    /// <summary>
    /// The type lookup is cached on first use; a table result of None leaves the cache empty, so
    /// the lookup runs again on the next read.
    /// </summary>
    public EntityCategory Category
    {
      get
      {
        if (this.category == EntityCategory.None)
        {
          this.category = EntityCategoryTable.Get(this.EntityType);
        }
        return category;
      }
    }

    public int Level
    {
      get
      {
        return this.level;
      }
      set
      {
        level = value;
      }
    }

    public IRandomGenerator RandGenerator
    {
      get{ return this.randGen; }
    }

    /// <summary>
    /// Any id other than -1 replaces the random generator with one seeded by that id, so random
    /// picks such as fire positions repeat for the same id; setting -1 keeps the previous
    /// generator.
    /// </summary>
    public int UniqueID
    {
      get { return uniqueId; }
      set {
        if (value != -1)
        {
          var config = new SystemRandomGenerator.Settings()
              {
                seed = value,
                useSeed = true
              };
          this.randGen = new SystemRandomGenerator(config);
        }
        this.uniqueId = value; 
      }
    }

    public int SavedUniqueId
    {
      get { return savedUniqueId; }
    }

    /// <summary>
    /// True between StashUniqueID and RestoreUniqueID, while the live id is parked in
    /// savedUniqueId.
    /// </summary>
    public bool IsStashed
    { 
      get{ return this.savedUniqueId != -1; }
    }

    /// <summary>
    /// Goes through the UniqueID setter, so the live id becomes -1 and OnEnable will not register
    /// the entity while it is stashed.
    /// </summary>
    public void StashUniqueID()
    {
      Debug.Assert(this.UniqueID != -1);
      this.savedUniqueId = this.UniqueID;
      this.UniqueID = -1;
    }

    /// <summary>
    /// Restoring through the setter also re-seeds the generator with the saved id, so random picks
    /// restart from the same sequence.
    /// </summary>
    public void RestoreUniqueID()
    {
      Debug.Assert(this.UniqueID == -1);
      this.UniqueID = this.savedUniqueId;
      this.savedUniqueId = -1;
    }

    public IActorInformationLabel InfoLabel
    {
      get { return this._infoLabel; }
    }

    private void ShowStatusBar(Team team)
    {
      this._infoLabel.Team = team;
      this._infoLabel.SetVisible(true);
    }

    public void HideStatusBar()
    {
      this._infoLabel.SetVisible(false);
    }
    
    protected DiContainer Container {  get{ return this.container; } }

    /// <summary>
    /// EntityType must already hold its serialized value here, because it selects the label kind;
    /// types with no status bar, or whose show setting is off, get the dummy label for both teams.
    /// </summary>
    [Inject]
    public void Construct(DiContainer container, EffectPoolGroup effectPoolGroup, CombatEffectPool combatEffectPool, EntityInformationSettings entityInformationSettings)
    {
      this.container = container;
      IActorInformationLabel opponentLabel = DummyActorInformationLabel.Instance;
      IActorInformationLabel playerLabel = DummyActorInformationLabel.Instance;

      // Checks run in order, so a type found in several sets gets the label of the first matching
      // branch.
      if (EntityTypeExtensions.TowerUnitTypeSet.Contains(this.EntityType))
      {
        if (entityInformationSettings.showTowerstatus)
        {
          opponentLabel = this.AttachInformationLabel<TowerInformation>(container, Team.Alpha);
          playerLabel = this.AttachInformationLabel<TowerInformation>(container, Team.Bravo);
        }
      }
      else if (EntityTypeExtensions.OpponentTroopBossUnitTypeSet.Contains(this.EntityType))
      {
        if (entityInformationSettings.showTroopStatus)
        {
          opponentLabel = this.AttachInformationLabel<BossInformation>(container, Team.Alpha);
          playerLabel = this.AttachInformationLabel<BossInformation>(container, Team.Bravo);
        }
      }
      else if (EntityTypeExtensions.TroopUnitTypeSet.Contains(this.EntityType))
      {
        if (entityInformationSettings.showTroopStatus)
        {
          opponentLabel = this.AttachInformationLabel<TroopInformation>(container, Team.Alpha);
          playerLabel = this.AttachInformationLabel<TroopInformation>(container, Team.Bravo);
        }
      }
      else if (EntityTypeExtensions.ProjectileTypeSet.Contains(this.EntityType))
      {
        // do nothing
      }
      else if (EntityTypeExtensions.SpellUnitTypeSet.Contains(this.EntityType))
      {
        // do nothing
      }
      else
      {
        Debug.Assert(false, "Unknown entity type, " + this.EntityType);
      }
      
      // The label wrapper takes the Alpha label first and the Bravo label second.
      this._infoLabel = new ActorInformationLabel(opponentLabel, playerLabel);
      this.shadow = new EntityShadow(this.gameObject);

      this.CacheComponentReferences();
    }

    /// <summary>
    /// Resolves a label for the team by using the team's name as the binding id, parents it under
    /// this entity and resets its local rotation and scale.
    /// </summary>
    protected BaseActorInformation AttachInformationLabel<T>(DiContainer container, Team team) where T : BaseActorInformation
    {
      Debug.Assert(team != Team.None, "Team is not defined");
      var stringTeam = team.ToString();
      var infoPrefab = container.TryResolveId<T>(stringTeam);

      infoPrefab.transform.parent = this.transform;
      infoPrefab.transform.localPosition = Vector3.zero;
      infoPrefab.transform.localScale = Vector3.one;
      infoPrefab.transform.localRotation = Quaternion.identity;

      // The reset to zero above is replaced by the configured offset, which is also the point
      // drawn by OnDrawGizmos.
      infoPrefab.transform.localPosition = this.entityInfoLocalPosition;
      
      return infoPrefab;
    }

    public PhysicsComponent PhysicsComponent
    { 
      get{ return this.phycomp; }
    }

    public Transform Transform
    {
      get { return this.tr; }
    }

    public Renderer[] Renderers
    {
      get { return this.renderers; }
    }

    public SteeringBehaviours Steering { get { return this.steeringHooks == null ? null : this.steeringHooks.Steering; } }

    /// <summary>
    /// Resets pooled state before reuse; team is written to the field directly, so the status bar
    /// is not shown, and uniqueId is left as it is.
    /// </summary>
    public virtual void Clear()
    {
      this.team = Team.None;
      this.entityType = EntityType.None;
      this.level = 0;
      this.savedUniqueId = -1;
      if (this.Steering != null)
      {
        this.Steering.Clear();
      }
      if (this.PhysicsComponent != null)
      {
        this.PhysicsComponent.Enable();
      }
    }

    private Animator Animator
    { 
      get{ return this.animatorComp; }
    }

    public AnimatorBinder AnimatorBinder
    { 
      get{ return this._animatorBinder; }
    }

    public Health Health
    {
      get
      {
        this.InitializeHealthComp();
        return this.healthComp; 
      }
    }

    /// <summary>
    /// The flag is set before the lookup, so GetComponent runs once only; if no Health component
    /// exists then, healthComp stays null for the entity's lifetime.
    /// </summary>
    private void InitializeHealthComp()
    {
      if (this.initializeHealthComp_success)
      {
        return;
      }
      // This logic assume that the life time of Health instance is longer than Entity.
      // Entity makes and keep event handler only if Health can be resolved.
      this.initializeHealthComp_success = true;

      // try to connect health event handler
      if (this.healthComp == null)
      {
        this.healthComp = this.GetComponent<Health>();
        if (this.healthComp != null)
        {
          // The listener keeps the status label's health ratio in step with every health change.
          this.healthComp.OnChangedHealth.AddListener(this.OnHealthChanged);
        }
      }
    }

    public bool Alive { get { return this.Health.Value > 0; } }

    /// <summary>
    /// Example: Value 30 with MaxValue 120 gives 30 multiplied by 1/120, a ratio of 0.25; a missing
    /// Health gives 0.
    /// </summary>
    public float HealthRatio
    {
      get
      {
        if (this.Health == null)
        {
          return 0f;
        }
        var maxHp = this.Health.MaxValue;
        var hpRatioUnit = 1f / maxHp;
        var hp = this.Health.Value;
        var ratio = hp * hpRatioUnit;
        return ratio;
      }
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected void InitializeHealth(int health, int maxhealth)
    {
      if (this.Health != null)
      {
        this.Health.MaxValue = maxhealth;
        this.Health.Value = health;
      }
    }

    private void OnHealthChanged(float val)
    {
      this.InfoLabel.HealthRatio = this.HealthRatio;
    }

    /// <summary>
    /// Kill count is recorded per entity type and level only when the result has a table for this
    /// type; the Die broadcast is sent either way.
    /// </summary>
    public void OnDeath()
    {
      var result = World.Result;
      var entityResultTable = result.GetEntityResultTable(this.EntityType);
      if (entityResultTable != null)
      {
        var entResult = entityResultTable.Get(this.EntityType, this.level);
        entResult.IncreaseKillCount();
      }
      
      MessageExtension msg = new MessageExtension
      {
        team = this.Team, 
        type = this.EntityType
      };
      // The broadcast carries this entity's UniqueID as sender and its team and type in the
      // message extension.
      this.World.MessageQueue.DispatchBroadcastMessage(
        0, this.UniqueID, TelegramType.Die, msg, null);
    }
    
    /// <summary>
    /// Falls back to the global WorldModel instance when no world was assigned.
    /// </summary>
    private void OnEnable()
    {
      if (this.World == null)
      {
        var world = WorldModel.Instance;
        if (world != null)
        {
          this.World = world;
        }
      }
      
      if (this.UniqueID > 0)
      {
        this.World.Register(this);
      }
    }

    private void OnDisable()
    {
      if (this.World != null)
      {
        this.World.Detach(this);
      }
    }

    /// <summary>
    /// Uses the assigned world if there is one, otherwise the global instance.
    /// </summary>
    protected virtual void OnDestroy()
    {
      var world = this.World != null ? this.World : WorldModel.Instance;
      if (world != null)
      {
        world.Remove(this);
      }
    }
    
    /// <summary>
    /// phycomp is created in CacheComponentReferences, so this must not run before Construct.
    /// </summary>
    public void FixedTick(float dt)
    {
      this.phycomp.FixedTick(dt);
      if (this.Steering != null)
      {
        this.Steering.FixedTick(dt);
      }
    }

    public virtual bool HandleMessage(Telegram msg)
    {
      return false;
    }

    /// <summary>
    /// Refreshes the label's health ratio at once, because the health change listener only fires on
    /// later changes.
    /// </summary>
    public virtual void OnSpawned()
    {
      if (this.phycomp != null)
      {
        this.phycomp.OnSpawned();
      }
      this.SetShadowVisible(true);
      this.ShowStatusBar(this.Team);
      this.ShowEntity();
      this.InfoLabel.HealthRatio = this.HealthRatio;
    }

    public virtual void OnDespawned()
    {
      if (this.phycomp != null)
      {
        this.phycomp.OnDespawned();
      }
      if (this.Steering != null)
      {
        this.Steering.OnSpawn();
      }
    }

    /// <summary>
    /// Each reference is filled only while still null, so a repeated call only fills what is
    /// missing.
    /// </summary>
    public virtual void CacheComponentReferences()
    {
      if (this.phycomp == null)
      {
        this.phycomp = new PhysicsComponent(this.transform);
      }
      if (this.tr == null)
      {
        this.tr = this.GetComponent<Transform>();
      }
      if (this.steeringHooks == null)
      {
        this.steeringHooks = this.GetComponent<SteeringBehavioursHooks>();
      }

      if (this.healthComp == null)
      {
        this.InitializeHealthComp();
      }

      if (this.animatorComp == null)
      {
        this.animatorComp = this.GetComponentInChildren<Animator>();
      }
      if (this.renderers == null)
      {
        this.renderers = GetComponentsInChildren<Renderer>();
      }
      if (this._animatorBinder == null)
      {
        // If no child Animator exists, the binder is built with a null animator.
        _animatorBinder = new AnimatorBinder(this.animatorComp);
      }
    }

    public void HideEntity()
    {
      this.SetEntityVisible(false);
    }

    public void ShowEntity()
    {
      this.SetEntityVisible(true);
    }

    /// <summary>
    /// Only the renderers cached when the entity was first set up are toggled, so renderers added
    /// later keep their state.
    /// </summary>
    private void SetEntityVisible(bool visible)
    {
      if (this.renderers != null)
      {
        foreach (var each in this.renderers)
        {
          each.enabled = visible;
        }
      }
      this.SetShadowVisible(visible);
    }

    public void SetShadowVisible(bool visible)
    {
      Debug.Assert(this.shadow != null);
      this.shadow.SetShadowVisible(visible);
    }

    public void RefreshShadow()
    {
      Debug.Assert(this.shadow != null);
      this.shadow.Refresh();
    }
  }
}
