/*
 * Heals allied actors standing in a dropped field at a fixed rate for the skill's duration. After
 * the base class lands the spell, each tick first turns elapsed time into a whole number of heal
 * pulses in TickSpell. OnTick then sends that many heals to every actor in range, so the two share
 * healCount and rely on the base calling TickSpell before OnTick. Actors entering and leaving the
 * field toggle a heal blink colour, and the field visual opens on spell entry and closes on spell
 * exit.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Effects;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.Spells
{
	class ContinuousHeal : DroppableSpellLogic
	{
		private readonly SpellParam_Heal param;
		private readonly SpellDataEntry entry;
		private readonly DamageSender sender = new DamageSender();

		private readonly SpellConfig_GenericField fieldConfig;

		/// <summary>
		/// Time carried over between ticks that has not yet filled a whole heal period; Reset
		/// zeroes it together with healCount.
		/// </summary>
		private float remainDuration;
		private int healCount;

		public ContinuousHeal(Spell spell, SpellDataEntry entry, int lv, EffectPoolGroup poolgroup) :
            base(spell, entry, poolgroup)
		{
			this.entry = entry;
			this.param = new SpellParam_Heal(entry, lv);
			var fieldConfigHolder = spell.MustGetComponent<SpellConfigHolder_GenericField>();
			this.fieldConfig = fieldConfigHolder.config;

			this.Reset();
		}

		public override void Reset()
		{
			this.remainDuration = 0.0f;
			this.healCount = 0;
		}

        protected override float SkillDuration
        {
            get { return this.param.skillDuration; }
        }

        protected override Team TargetTeam
        {
            // Targets the caster's own team, so the area search finds allies.
            get { return this.Spell.Team; }
        }

        public override float ValidRadius
        {
            get { return this.param.radius; }
        }

        public override float DisplayRadius
        {
            get { return this.param.radius; }
        }

        protected override float SKillEffectDisplayDuration
        {
            get { return this.SkillDuration; }
        }

        public override DroppableSpellEffect.StopType DropEffectStopType
        {
            get { return DroppableSpellEffect.StopType.None; }
        }

        public override DroppableSpellEffect.StopType TriggerEffectStopType
        {
            get { return DroppableSpellEffect.StopType.None; }
        }

        protected override bool IsApplyable(Actor actor)
        {
            return this.param.IsApplyable(actor);
        }

        protected override void TickSpell(float dt)
        {
            this.remainDuration += dt;
            this.healCount = 0;

            // Converts accumulated time into whole pulses and keeps the remainder: with
            // healDuration 0.5, a carry of 0.2 and dt 0.9, the total 1.1 gives two pulses and 0.1
            // left over. The loop needs param.healDuration above zero to end.
            while (remainDuration >= param.healDuration)
            {
                ++healCount;
                remainDuration -= param.healDuration;
            }
        }

        protected override void OnSpellEnter()
        {
            var triggerEffect = this.Spell.droppableSpellEffect.TriggerEffect;
            var dropEffect = this.Spell.droppableSpellEffect.DropEffect;
            Debug.Assert(triggerEffect.gameObject.activeSelf);
            // Opens the field on the trigger effect using param.DisplayRadius, while the drop
            // effect's ball is closed in parallel as a separate coroutine.
            this.Spell.StartCoroutine(this.fieldConfig.BeginOpen(triggerEffect.transform, this.param.DisplayRadius));
            this.Spell.StartCoroutine(this.fieldConfig.BeginCloseBall(dropEffect.transform, 1.0f)); //hack
        }

        protected override void OnSpellExit()
        {
            var triggerEffect = this.Spell.droppableSpellEffect.TriggerEffect;
            Debug.Assert(triggerEffect.gameObject.activeSelf);
            this.Spell.StartCoroutine(this.BeginExit(triggerEffect));
        }

        IEnumerator BeginExit(BaseEffect effect)
        {
            yield return this.fieldConfig.BeginClose(effect.transform, this.param.DisplayRadius);
            effect.ReserveDelayedDestroy(0.01f);
        }

		protected override void OnTick(Actor actor, float dt)
		{
            if (!actor.Alive)
                return;

            // Sends one heal per pulse counted in this tick, so a long frame that spanned two
            // periods heals twice; a healCount of zero sends nothing, and the tower value passed
            // is 0.
            for (int i = 0; i < this.healCount; ++i)
            {
                sender.Spell(this.Spell, actor, param.healAmount, 0, this.ValidRadius);
            }
		}

		public override void SetLevel(int level)
		{
			param.ModifyLevel(this.entry, level);
		}

		protected override void OnEnter(Actor actor)
		{
            if (!actor.Alive)
                return;

			actor.TroopFacade.SetEnable_ColorEffect(ActorColorType.HealBlink, true);
		}

		protected override void OnExit(Actor actor)
		{
            if (!actor.Alive)
                return;

			actor.TroopFacade.SetEnable_ColorEffect(ActorColorType.HealBlink, false);
		}
	}
}
