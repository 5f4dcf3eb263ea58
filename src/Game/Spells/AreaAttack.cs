/*
 * Spell logic that hits actors of the opposing team with splash damage inside the splash radius.
 * The constructor derives damage and radius from the data entry and level, and SetLevel updates
 * the same param object in place. IsApplyable and OnEnter override DroppableSpellLogic hooks and
 * delegate to param and damageSender.
 */
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.Utils;
using Assets.Game.Entities;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Spells
{
    class AreaAttack : DroppableSpellLogic
    {
        readonly Spell spell;
        readonly SpellParam_AreaAttack param;
        readonly SpellDataEntry entry;
        readonly DamageSender damageSender = new DamageSender();

        public AreaAttack(Spell spell, SpellDataEntry entry, int lv, EffectPoolGroup poolgroup)
            :base(spell, entry, poolgroup)
        {
            this.spell = spell;
            this.entry = entry;

            param = new SpellParam_AreaAttack(entry, lv);

            // The spell object must carry SpellConfigHolder_AreaAttack with a non-null Config;
            // this is checked by the assertion below.
            var holder = spell.MustGetComponent<SpellConfigHolder_AreaAttack>();
            var config = holder.Config;

            Debug.Assert(config != null, "config not exists!");
            Reset();
        }

        /// <summary>
        /// Zero skill duration with a five-second effect display. Both effect stop types are
        /// StopAndWait, which in DroppableSpellEffect stops the particles and destroys the effect
        /// three seconds later.
        /// </summary>
        protected override float SkillDuration { get { return 0.0f; } }
        protected override float SKillEffectDisplayDuration { get { return 5.0f; } }
        protected override Team TargetTeam { get { return Spell.OtherTeam; } }

        public override float ValidRadius { get { return param.splashRadius; } }
        public override float DisplayRadius { get { return param.splashRadius; } }

        public override DroppableSpellEffect.StopType DropEffectStopType
        {
            get { return DroppableSpellEffect.StopType.StopAndWait; }
        }

        public override DroppableSpellEffect.StopType TriggerEffectStopType
        {
            get { return DroppableSpellEffect.StopType.StopAndWait; }
        }

        public override void Reset()
        {
        }
        
        protected override bool IsApplyable(Actor actor)
        {
            return param.IsApplyable(actor);
        }
		
        protected override void OnEnter(Actor actor)
        {
            // Dead actors are skipped. Living ones are passed to damageSender with areaDamage,
            // towerDamage and ValidRadius, which equals param.splashRadius.
            if (actor.Alive == false)
                return;

			damageSender.Spell(Spell, actor, param.areaDamage, param.towerDamage, ValidRadius);
        }

		public override void SetLevel(int level)
		{
			param.ModifyLevel(entry, level);
		}
    }
}
