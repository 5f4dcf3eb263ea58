/*
 * Runs the food spell: a move effect flies from the spell to a tagged destination, and then for
 * the skill's duration the troop deck runs at a multiplied time scale while every shelf gear spins
 * at a configured fixed speed. Food drives this sequence and calls into FoodSpellEffect for the
 * visuals, waiting for its move coroutine to finish before activating. When the duration ends, it
 * restores a time scale of 1, returns the gears to the deck's current level, dispatches the
 * deactivation event and waits one more second for the trigger effect to fade.
 */
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Main;
using Assets.Game.Players;
using System.Collections;
using UnityEngine;
using Zenject;
using Assets.Game.Effects;
using Assets.Game.UI.Combat.DeployBoards;
using Assets.QuaneRio.Extensions;
using Vexe.Runtime.Types;

namespace Assets.Game.Spells
{
	class Food : ISpellLogic
	{
		private readonly Spell spell;
		private readonly SpellDataEntry entry;
		private readonly SpellParam_Food param;
		private readonly EffectPoolGroup poolgroup;
		private readonly StandalonePlayer player;
		private readonly FixedDeck deck;

		public Food(Spell spell, SpellDataEntry entry, int lv, EffectPoolGroup poolgroup)
		{
			this.spell = spell;
			this.entry = entry;
			this.param = new SpellParam_Food(entry, lv);
			this.poolgroup = poolgroup;

			this.Reset();
			player = spell.player;
			deck = player.troopDeck;
		}

		public void Reset()
		{
		}

		void ActiveSKill()
		{
			// Speeds up the deck by param.Multiplier until DeactiveSkill sets the scale back to 1.
			deck.TimeScale = param.Multiplier;
			var config = SpellConfig_Food.Instance;
			var shelf = Shelf.Instance;
			for (int i = 0; i < shelf.GearCount; ++i)
			{
				var gear = shelf.GetGear(i);
				// Gear speeds come from SpellConfig_Food by gear index, so gearSpeeds needs at
				// least shelf.GearCount entries.
				var speed = config.gearSpeeds[i];
				gear.UseFixedSpeed = true;
				gear.SetFixedSpeed(speed);
			}

            SystemEventDispatcher.Instance.Dispatch(SystemEventType.Combat_Skill_Food_Activated);
		}

		void DeactiveSkill()
		{
			deck.TimeScale = 1.0f;

			var config = SpellConfig_Food.Instance;
			var shelf = Shelf.Instance;
			for (int i = 0; i < shelf.GearCount; ++i)
			{
				var gear = shelf.GetGear(i);
				// Each gear leaves fixed-speed mode and takes its speed from the deck's current
				// level again.
				var currentLevel = player.troopDeck.CurrentLevel;

				gear.UseFixedSpeed = false;
				gear.SetGearLevel(currentLevel);
			}

            SystemEventDispatcher.Instance.Dispatch(SystemEventType.Combat_Skill_Food_Deactivated);
		}

		public IEnumerator Execute()
		{
            yield return spell.foodSpellEffect.BeginMoveEffect();

            // Once the flight coroutine has finished, the move effect is faded out and the trigger
            // effect is spawned at the destination.
            spell.foodSpellEffect.StopMoveEffect(1f);
            spell.foodSpellEffect.PlayTriggerEffect();

			this.ActiveSKill();

			float duration = param.DurationSeconds;
			yield return new WaitForSeconds(duration);

			this.DeactiveSkill();

            spell.foodSpellEffect.StopTriggerEffect(1f);

            yield return new WaitForSeconds(1f);
		}

		public void SetLevel(int level)
		{
			param.ModifyLevel(this.entry, level);
		}
	}

    /// <summary>
    /// Visual side of the food spell, placed on the spell object and given its effect pools by
    /// injection. The category attributes group the left_ and right_ fields by name pattern.
    /// Spawned effects are kept in fields so they can be stopped later, and each field is cleared
    /// once its delayed destroy has run.
    /// </summary>
    [DefineCategory("left", Pattern = "^left_")]
    [DefineCategory("right", Pattern = "^right_")]
    public class FoodSpellEffect : BaseBehaviour
    {
        public GameObject movePrefab;
        EffectPool movePool;
        BaseEffect _moveEffect;
        public BaseEffect MoveEffect { get { return this._moveEffect; } }

        public GameObject triggerPrefab;
        EffectPool triggerPool;
        BaseEffect _triggerEffect;
        public BaseEffect TriggerEffect {  get { return this._triggerEffect; } }

        public GameObject oneShotPrefab;
        EffectPool oneShotPool;
        BaseEffect _oneShotEffect;
        public BaseEffect OneShotEffect { get { return this._oneShotEffect; } }

        SpellParam_Food param;

        public AnimationCurve left_offsetCurve;
        public AnimationCurve right_offsetCurve;
        public float left_maxOffset = 3;
        public float right_maxOffset = 3;

        // Dynamic member
        [SerializeField]
        Transform _finalTr;
        /// <summary>
        /// Looked up once by the GearBoostDestination tag when no transform was assigned, then
        /// cached in the serialized field.
        /// </summary>
        private Transform DestinationTransform
        {
            get
            {
                if (this._finalTr == null)
                {
                    var obj = GameObject.FindGameObjectWithTag("GearBoostDestination");
                    Debug.Assert(obj != null, "cannot gear boost destination");
                    this._finalTr = obj.transform;
                }

                return this._finalTr;
            }
        }

        [SerializeField]
        float moveSpeed = 1.0f;

        [Inject]
        public void Construct(EffectPoolGroup effectPoolGroup)
        {
            this.movePool = effectPoolGroup.GetPool(this.movePrefab.name);
            this.triggerPool = effectPoolGroup.GetPool(this.triggerPrefab.name);

            // The one-shot prefab is optional; without it, oneShotPool stays null and
            // PlayTriggerEffect spawns no one-shot effect.
            if (this.oneShotPrefab != null)
            {
                this.oneShotPool = effectPoolGroup.GetPool(this.oneShotPrefab.name);
            }
        }

        void Awake()
        {
            Debug.Assert(moveSpeed > 0.0f, "minus speed?");
        }

        void Start()
        {
            var spell = this.gameObject.MustGetComponent<Spell>();

            var type = spell.EntityType;
            var entry = EntityDataTable.Instance.GetSpell(type);
            int lv = spell.Level;
            Debug.Assert(lv >= 1);
            this.param = new SpellParam_Food(entry, lv);
        }

        void OnEnable()
        {
            // Clears references left over from a previous activation of this object.
            this._triggerEffect = null;
            this._moveEffect = null;
        }

        /// <summary>
        /// Returns a sideways bend along z for flight progress t in 0..1, taken from the curve for
        /// the spell's left or right slot. t is scaled by the time of the curve's last key, so with
        /// a last key at 2 and t of 0.25 the curve is read at 0.5; a value of 0.8 with max 3 gives
        /// (0, 0, -2.4).
        /// </summary>
        private Vector3 GetOffsetValue(float t, SpellLocation location)
        {
            AnimationCurve curve = null;
            float max = 0.0f;

            switch (location)
            {
                case SpellLocation.Left: 
                    curve = this.left_offsetCurve;
                    max = this.left_maxOffset;
                    break;
                
                case SpellLocation.Right:
                    curve = this.right_offsetCurve;
                    max = this.right_maxOffset;
                    break;

                default: Debug.Assert(false, "do not reach");
                    break;
            }

            var lenTime = curve[curve.length - 1].time;
            var adjustedT = t * lenTime;
            var value = curve.Evaluate(adjustedT);
            return new Vector3(0, 0, -value * max);
        }

        public IEnumerator BeginMoveEffect()
        {
            var playerconfig = Stages.LaunchableStageRegistry.Current.PlayerConfig;
            var foodtype = NameEntityTypeTable.Instance.Spell_GearBoost;
            var spellLocation = playerconfig.GetSpellLocation(foodtype);
            var startpos = this.transform.position;
            var endpos = this.DestinationTransform.position;
            var dist = (startpos - endpos).magnitude;
            this._moveEffect = this.movePool.Spawn(startpos);
            // Duration follows distance at constant speed: 6 units at a moveSpeed of 1.0 take 6
            // seconds, and Awake asserts that the speed is positive.
            float moveDuration = dist / this.moveSpeed;
            float start = Time.time, curr = Time.time, t = 0.0f;

            while (t < 1.0f)
            {
                curr = Time.time;
                float elapsed = curr - start;
                t = elapsed / moveDuration;
                var pos = Vector3.Lerp(startpos, endpos, t);
                var offset = this.GetOffsetValue(t, spellLocation);
                
                // Adding the curve offset to the straight-line point makes the flight arc instead
                // of travelling in a straight line.
                this._moveEffect.transform.localPosition = pos + offset;
                
                yield return null;
            }

            // The final frame can overshoot t = 1, so the effect is placed exactly on the
            // destination with no offset.
            this._moveEffect.transform.localPosition = endpos;
        }

        public void PlayTriggerEffect()
        {
            var pos = this.DestinationTransform.position;
            var rotation = this.DestinationTransform.rotation;
            this._triggerEffect = this.triggerPool.Spawn(pos);
            this._triggerEffect.transform.localRotation = rotation;

            if (this.oneShotPool != null)
            {
                this._oneShotEffect = this.oneShotPool.Spawn(pos);
                this._oneShotEffect.transform.localRotation = rotation;
            }
        }

		public void StopTriggerEffect(float delay)
		{
            if(this._triggerEffect != null)
            {
                this.StartCoroutine(this.DelayedDestroyTriggerEffect(delay));
            }
		}

        public void StopMoveEffect(float delay)
        {
            if (this._moveEffect != null)
            {
                this.StartCoroutine(this.DelayedDestoryMoveEffect(3));
            }
        }

        IEnumerator DelayedDestroyTriggerEffect(float delay)
        {
            this._triggerEffect.StopParticle();
            this._triggerEffect.ReserveDelayedDestroy(delay);
            yield return new WaitForSeconds(delay);
            // Clearing the field after the delay lets a later StopTriggerEffect call see that
            // there is nothing to stop.
            this._triggerEffect = null;
        }

        IEnumerator DelayedDestoryMoveEffect(float delay)
        {
            this._moveEffect.StopParticle();
            this._moveEffect.ReserveDelayedDestroy(delay);
            yield return new WaitForSeconds(delay);
            this._moveEffect = null;
        }
    }

    
}
