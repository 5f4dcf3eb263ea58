/*
 * Buffs allied actors while they stand inside a dropped field. Actors entering get rage enabled
 * with the speed, damage and hit-speed ratios from SpellParam_Rage, plus a rage blink colour, and
 * leaving turns both off. Each tick re-enables rage on any actor inside whose rage is no longer
 * active. The field visual opens on spell entry, then closes and is destroyed on spell exit.
 */
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Players;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.Spells
{
    class Rage : DroppableSpellLogic
    {
		private readonly SpellParam_Rage param;
		private readonly SpellDataEntry entry;

		private readonly SpellConfig_GenericField fieldConfig;
        
        public Rage(Spell spell, SpellDataEntry entry, int lv, EffectPoolGroup poolgroup) : base(spell, entry, poolgroup)
        {
			this.entry = entry;
			this.param = new SpellParam_Rage(entry, lv);
			var fieldConfigHolder = spell.MustGetComponent<SpellConfigHolder_GenericField>();
			this.fieldConfig = fieldConfigHolder.config;

			this.Reset();
        }
        
        public override void Reset()
        {

        }

		protected override void OnSpellEnter()
		{
			var triggerEffect = this.Spell.droppableSpellEffect.TriggerEffect;
			var dropEffect = this.Spell.droppableSpellEffect.DropEffect;
			Debug.Assert(triggerEffect.gameObject.activeSelf);
			// The field opens to param.DisplayRadius, a separate value from the splashRadius used
			// for targeting.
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
			// The trigger effect is destroyed only after the close animation coroutine finishes.
			yield return this.fieldConfig.BeginClose(effect.transform, this.param.DisplayRadius);
			effect.ReserveDelayedDestroy(0.01f);
		}

		protected override void OnEnter(Actor actor)
        {
            // Dead actors are neither buffed nor tinted.
            if (!actor.Alive)
                return;

			actor.Rage.Enable(param.SpeedRatio, param.DamageRatio, param.HitSpeedRatio);
			actor.TroopFacade.SetEnable_ColorEffect(ActorColorType.RageBlink, true);
		}

        protected override void OnExit(Actor actor)
        {
            if (!actor.Alive)
                return;

			actor.Rage.Disable();
			actor.TroopFacade.SetEnable_ColorEffect(ActorColorType.RageBlink, false);
        }

        protected override void OnTick(Actor actor, float dt)
        {
			// If something switched off the actor's rage while it is still inside, this restores
			// it with this spell's ratios on the next tick.
			if(false == actor.Rage.Activated)
				actor.Rage.Enable(param.SpeedRatio, param.DamageRatio, param.HitSpeedRatio);
        } 

		protected override bool IsApplyable(Actor actor)
		{
			return this.param.IsApplyable(actor);
		}

		public override void SetLevel(int level)
        {
            this.param.ModifyLevel(this.entry, level);
        }


        protected override float SkillDuration
        {
            get { return this.param.SkillDurationSeconds; }
        }

        protected override Team TargetTeam
        {
            // Targets the caster's own team.
            get { return this.Spell.Team; }
        }

        public override float ValidRadius
        {
            // ValidRadius and DisplayRadius both return splashRadius, so the hover circle during
            // the fall covers the same actors as the buff.
            get { return this.param.splashRadius; }
        }

        public override float DisplayRadius
        {
            get { return this.param.splashRadius; }
        }

        protected override float SKillEffectDisplayDuration
        {
            // The trigger effect is kept for exactly the skill's duration.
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
    }
}
