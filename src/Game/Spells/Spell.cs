/*
 * Runs one spell as a world entity. Zenject calls Construct once. Construct parents the
 * single-range and multi-range deploy markers under the spell, loads the spell's table entry at
 * level 1 through Reset, then builds the trajectory mover from the start mode and the logic object
 * from the spell type. Cast places the spell, shows the marker at the target with a radius from
 * the spell's parameter object, and starts RunSpell. RunSpell waits on the logic's Execute, hides
 * the marker and removes the spell from its World. Construct must run before Cast, because Cast
 * calls into spellLogic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio.MathLib;
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using Assets.Game.Decks.DeployRegion;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Spells
{
    public class Spell : Entity
    {
        /// <summary>
        	/// Value of spell gravity, multiplied by 100.
        	/// Represent spell's gravity as float.
        	/// </summary>
        [SerializeField]
        private int gravityScaled;

        /// <summary>
        	/// Value of spell cost.
        	/// </summary>
        [SerializeField]
        private int cost;

        /// <summary>
        	/// Type of spell deploy.
        	/// </summary>
        [SerializeField]
        private DeployType deployType;

        /// <summary>
        	/// Value of spell speed, multiplied by 100.
        	/// Represent spell's speed as float.
        	/// </summary>
        [SerializeField]
        private int speedScaled;

        /// <summary>
        	/// Type of spell logic.
        	/// </summary>
        [SerializeField]
        private SpellType spellType;

        /// <summary>
        	/// Implementation of the spell
        	/// </summary>
        private ISpellLogic spellLogic;

        /// <summary>
        	/// Type of casting motion after activate.
        	/// </summary>
        [SerializeField]
        private SpellStartMode startMode;

        /// <summary>
        	/// Value of cooltime.
        	/// </summary>
        [SerializeField]
        private int cooltimeMilliseconds;

        /// <summary>
        	/// Proxy for DeployPoint.
        	/// </summary>
        private DeployPointProxy deployPoint;

        /// <summary>
        	/// Fixed-pos constrains for DeployPoint;
        	/// </summary>
        private FixedPositionConstrain[] fixedPosConstrains;

        /// <summary>
        	/// Entry cache
        	/// </summary>
        private SpellDataEntry dataEntry;

        /// <summary>
        	/// Type of spell effect
        	/// </summary>
        private SpellEffectType effectType;

        /// <summary>
        /// Both effect fields are filled in Awake from components on the same GameObject, and each
        /// is null when its component is absent.
        /// </summary>
        [HideInInspector]
        public FoodSpellEffect foodSpellEffect;

        [HideInInspector]
        public DroppableSpellEffect droppableSpellEffect;

        /// <summary>
        	/// Target world position that cause effect.
        	/// Should be set by out of this.
        	/// </summary>
        public Vector3 TargetPosition;

        internal StandalonePlayer player;
        private Settings settings;
        /// <summary>
        /// Created in Construct from the start mode and the world-scaled gravity, and null until
        /// then.
        /// </summary>
        private TrajectoryMover mover;
        public TrajectoryMover Mover
        {
            get { return mover; }
        }

        /// <summary>
        /// Converts the stored hundredths back to a float: gravityScaled 981 gives 9.81. The value
        /// already includes the world scale applied in Reset.
        /// </summary>
        public float Gravity
        {
            get { return gravityScaled / 100f; }
        }

        /// <summary>
        	/// Get spell's cost.
        	/// </summary>
        public int Cost
        {
            get { return cost; }
        }

        public DeployType DeployType
        {
            get { return deployType; }
        }

        /// <summary>
        /// Uses the same hundredths encoding as Gravity: speedScaled 350 gives 3.5.
        /// </summary>
        public float MaxSpeed
        {
            get { return speedScaled / 100f; }
        }

        /// <summary>
        	/// Get spell's type.
        	/// </summary>
        /// <remarks>
        	/// Implemented logic will be the type of spell's logic.
        	/// </remarks>
        /// <see cref="Assets.Game.Spells.SpellType"/>
        public SpellType SpellType
        {
            get { return spellType; }
        }

        public SpellStartMode StartMode
        {
            get { return startMode; }
        }

        /// <summary>
        /// cooltimeMilliseconds 1500 gives 1.5 seconds.
        /// </summary>
        public float Cooltime
        {
            get
            {
                return cooltimeMilliseconds / 1000f;
            }
        }

        /// <summary>
        /// Gives each marker's constraint the target as its fixed world position and turns it on.
        /// fixedPosConstrains is set in Construct, so this needs Construct to have run.
        /// </summary>
        private void EnableFixedPositionConstrain(Vector3 target)
        {
            foreach (var fixedPosConstrain in fixedPosConstrains)
            {
                fixedPosConstrain.enabled = true;
                fixedPosConstrain.fixedWorldPosition = target;
            }
        }

        /// <summary>
        /// Turns every constraint off and resets its stored position to the origin, undoing
        /// EnableFixedPositionConstrain.
        /// </summary>
        private void DisableFixedPositionConstrain()
        {
            foreach (var fixedPosConstrain in fixedPosConstrains)
            {
                fixedPosConstrain.enabled = false;
                fixedPosConstrain.fixedWorldPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Zenject injection entry point, and the only place that sets up the markers, the mover
        /// and the logic. Reset must come before CreateMover, which reads the start mode and scaled
        /// gravity that Reset writes. Reset must also come before CreateLogic, which hands
        /// dataEntry to the logic constructor.
        /// </summary>
        [Zenject.Inject]
        public void Construct(StandalonePlayer player, SingleRangeDeployPoint singleRangeDeployPoint, MultiRangeDeployPoint multiRangeDeployPoint, Settings settings, EffectPoolGroup poolgroup)
        {
            this.player = player;

            var abstractDeployPoints = new AbstractDeployPoint[]
                                       {
                                           singleRangeDeployPoint,
                                           multiRangeDeployPoint
                                       };

            foreach (var abstractDeployPoint in abstractDeployPoints)
            {
                // Both markers become children of the spell. Their position is set in world space,
                // so they sit at the world origin rather than on the spell.
                abstractDeployPoint.transform.SetParent(transform);
                abstractDeployPoint.transform.position = Vector3.zero;
            }

            // The proxy wraps both markers, and hiding it here keeps them invisible until Cast.
            deployPoint = new DeployPointProxy(singleRangeDeployPoint, multiRangeDeployPoint);
            deployPoint.Hide();

            // Kept in the same order as the markers. Each marker must carry a
            // FixedPositionConstrain, which the asserts below check in development builds.
            fixedPosConstrains = new FixedPositionConstrain[]
                                 {
                                     singleRangeDeployPoint.GetComponent<FixedPositionConstrain>(),
                                     multiRangeDeployPoint.GetComponent<FixedPositionConstrain>()
                                 };

            foreach (var fixedPosConstrain in fixedPosConstrains)
            {
                Debug.Assert(fixedPosConstrain != null);
            }

            this.settings = settings;

            // Checks the GameObject name before Reset replaces it with the table's sName.
            Debug.Assert(name.StartsWith(EntityType.ToString()));

            var entry = EntityDataTable.Instance.GetSpell(EntityType);

            // Construct always loads level 1.
            var level = 1;

            Reset(entry, level);

            mover = StartMode.CreateMover(Gravity);

            spellLogic = CreateLogic(spellType, level, poolgroup);
        }

        /// <summary>
        /// If both effect components exist, Droppable wins because it is checked last. With
        /// neither, effectType keeps its default, Trigger.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            foodSpellEffect = GetComponent<FoodSpellEffect>();
            droppableSpellEffect = GetComponent<DroppableSpellEffect>();

            if (foodSpellEffect != null)
            {
                effectType = SpellEffectType.Trigger;
            }
            if (droppableSpellEffect != null)
            {
                effectType = SpellEffectType.Droppable;
            }
        }

        /// <summary>
        	/// Initialize spell
        	/// </summary>
        /// <param name="entry">Data to set</param>
        /// <param name="lv">Level of spell</param>
        public virtual void Reset(SpellDataEntry entry, int lv)
        {
            dataEntry = entry;
            level = lv;
            // The entity type comes from the entry's key, so after Reset the entry decides which
            // spell this is.
            entityType = entry.sKey.KeyToSpell();

            TargetPosition = Vector3.zero;

            // Gravity and speed arrive in hundredths, and cost and cooltime come straight from the
            // table as integers.
            name = entry.sName;
            gravityScaled = entry.nGravity;
            speedScaled = entry.nSpeed;

            cost = entry.nCost;

            cooltimeMilliseconds = entry.nCooltime;

            // Deploy type, start mode and spell type are read through the wrapper instead of the
            // raw entry.
            var wrapper = new SpellEntryWrapper(entry);
            deployType = wrapper.deploy;
            startMode = wrapper.startMode;
            spellType = wrapper.spellType;

            // Scaling is applied to the stored integers and truncated: nSpeed 350 with world scale
            // 0.5 becomes 175, which reads back as MaxSpeed 1.75. Each Reset starts again from the
            // entry, so repeated calls do not compound the scale.
            var worldScale = SceneScale.WorldScale;

            speedScaled = (int)(speedScaled * worldScale);
            gravityScaled = (int)(gravityScaled * worldScale);
        }

        /// <summary>
        	/// Casting spell and deploy.
        	/// </summary>
        /// <param name="from">Position of where this spell create.</param>
        /// <param name="to">Target position.</param>
        public void Cast(Vector3 from, Vector3 to)
        {
            // The target is stored on the public field before the logic runs, because logic code
            // such as SpellDamageSender reads TargetPosition from the spell.
            Transform.position = from;
            TargetPosition = to;
            ShowDeployPoint(TargetPosition);

            // The logic gets the current level and is reset on every cast, before the coroutine
            // starts.
            spellLogic.SetLevel(Level);
            spellLogic.Reset();

            StartCoroutine(RunSpell());
        }

        private void ShowDeployPoint(Vector3 target)
        {
            // Only DisplayRadius is read from this freshly built parameter object for the current
            // type and level.
            ISpellParameter param = SpellParameterHelper.CreateParameter(entityType, level);

            float radius = param.DisplayRadius;

            deployPoint.UpdateRadius(radius);
            deployPoint.Show();
            EnableFixedPositionConstrain(target);
        }

        /// <summary>
        /// Also called by RunSpell in each branch. Hides both markers through the proxy and
        /// releases their constraints.
        /// </summary>
        internal void HideDeployPoint()
        {
            deployPoint.Hide();
            DisableFixedPositionConstrain();
        }

        /// <summary>
        /// Head and Drop spells with DeployType.Deploy keep the marker visible until Execute
        /// finishes. Every other spell hides the marker first and then runs. In both cases the
        /// spell removes itself from the World at the end.
        /// </summary>
        private IEnumerator RunSpell()
        {
            var isMoveEffect = false;

            // StartMode and startMode read the same field.
            if (StartMode == SpellStartMode.Head && deployType == DeployType.Deploy)
            {
                isMoveEffect = true;
            }

            if (startMode == SpellStartMode.Drop && deployType == DeployType.Deploy)
            {
                isMoveEffect = true;
            }

            if (isMoveEffect)
            {
                yield return spellLogic.Execute();
                HideDeployPoint();
            }
            else
            {
                HideDeployPoint();
                yield return spellLogic.Execute();
            }

            // Runs after Execute finishes in both branches, so the spell leaves the World only
            // once its logic is done.
            this.World.Remove(this);
        }

        /// <summary>
        /// Maps each spell type to its logic class, passing the spell itself, the cached entry, the
        /// level and the effect pools. Heal maps to ContinuousHeal.
        /// </summary>
        private ISpellLogic CreateLogic(SpellType type, int lv, EffectPoolGroup poolgroup)
        {
            switch (type)
            {
                case SpellType.Rage:
                    return new Rage(this, dataEntry, lv, poolgroup);
                case SpellType.Food:
                    return new Food(this, dataEntry, lv, poolgroup);
                case SpellType.Pick:
                    return new Pick(this, dataEntry, lv, poolgroup);
                case SpellType.Heal:
                    return new ContinuousHeal(this, dataEntry, lv, poolgroup);
                case SpellType.AreaAttack:
                    return new AreaAttack(this, dataEntry, lv, poolgroup);
                case SpellType.Meteor:
                    return new Meteor(this, dataEntry, lv, poolgroup);
                // An unmapped type fails the assert and returns null. That leaves spellLogic null,
                // so a later Cast throws at SetLevel.
                default:
                    Debug.Assert(false, "unknown spell type");
                    return null;
            }
        }

        /// <summary>
        /// Serializable settings object that is injected through Construct.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public float dropHeight;
        }

        /// <summary>
        /// Set in Awake according to which effect component is present.
        /// </summary>
        private enum SpellEffectType
        {
            Trigger,
            Droppable
        }
    }
}
