/*
 * Drops a meteor that hits the enemy team once, after a configured delay, instead of acting on
 * every tick. With SkillDuration at 0, the base tick loop ends almost at once, and the damage is
 * dealt by a coroutine started from OnSpellEnter that searches ValidRadius around the landing
 * point. Each alive, applicable actor takes either inner or outer damage depending on its distance
 * from the centre, and troops also receive a HitMeteor message describing both circles.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Effects;

namespace Assets.Game.Spells
{
	class Meteor : DroppableSpellLogic
	{
		private readonly SpellParam_Meteor param;
		private readonly SpellDataEntry entry;
		private readonly DamageSender damageSender = new DamageSender();
        /// <summary>
        /// Kept separate from the base class's private search list and finder, which this class
        /// cannot reach.
        /// </summary>
        private IList<Entity> splashFindCache = new List<Entity>(20);
        private readonly SplashDamageEntityFinder finder = new SplashDamageEntityFinder();

		public Meteor(Spell spell, SpellDataEntry entry, int lv, EffectPoolGroup poolgroup) : base(spell, entry, poolgroup)
		{
			this.entry = entry;
			this.param = new SpellParam_Meteor(entry, lv);

			this.Reset();
		}

        protected override float SkillDuration
        {
            get { return 0.0f; }
        }

        protected override Team TargetTeam
        {
            get { return this.Spell.OtherTeam; }
        }

        public override float ValidRadius
        {
            get { return this.param.Radius; }
        }

        public override float DisplayRadius
        {
            get { return this.param.DisplayRadius; }
        }

        protected override float SKillEffectDisplayDuration
        {
            // The trigger effect stays for one second on the base timer before it is stopped.
            get { return 1.0f; }
        }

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

        protected override void OnSpellEnter()
        {
            var config = SpellConfig_Meteor.Instance;
            this.Spell.StartCoroutine(this.BeginDelayedTrigger(config.triggerDelay));
        }

        private MessageExtra_HitMeteor CreateMessageExtra(MessageExtra_HitMeteor.Circles circle)
        {
            var pos = this.Spell.transform.position;
            // The centre sent to troops is flattened onto the ground plane, while the damage
            // distance test in TriggerActor uses the full 3D position.
            pos.y = 0;

            var extra = new MessageExtra_HitMeteor()
            {
                team = this.TargetTeam,
                center = pos,
                innerRadius = this.param.Inner.splashRadius,
                outerRadius = this.param.Outer.splashRadius,
                circle = circle,
            };
            return extra;
        }

        private void Trigger(Actor actor, SpellParam_Meteor.DamageParameter damageParam, MessageExtra_HitMeteor.Circles circleType)
        {
            // Damage uses the chosen circle's area damage, tower damage and splash radius.
            this.damageSender.Spell(this.Spell, actor, damageParam.areaDamage, damageParam.towerDamage, damageParam.splashRadius);
            var extra = this.CreateMessageExtra(circleType);
            this.SendMessageToEntity(actor, extra);
        }

        private void SendMessageToEntity(Entity ent, MessageExtra_HitMeteor extra)
        {
            // Only troops get the HitMeteor telegram; other categories still take the damage sent
            // in Trigger.
            if (ent.Category != EntityCategory.Troop)
                return;

            this.Spell.World.MessageQueue.DispatchMessage(
                0, this.Spell.UniqueID, ent.UniqueID,
                TelegramType.HitMeteor, default(MessageExtension),
                extra);
        }

        protected override bool IsApplyable(Actor actor)
        {
            return this.param.IsApplyable(actor);
        }

        private IEnumerator BeginDelayedTrigger(float delay)
        {
            // Runs once per cast, so actors that enter the radius after this moment are not hit.
            yield return new WaitForSeconds(delay);

            var center = this.Spell.transform.position;
            this.splashFindCache.Clear();
            this.finder.Find(this.Spell.World, this.TargetTeam, center, this.ValidRadius, ref this.splashFindCache);
            for (int i = 0; i < this.splashFindCache.Count; ++i)
            {
                var entity = this.splashFindCache[i];
                var actor = entity as Actor;
                if (this.IsApplyable(actor))
                {
                    this.TriggerActor(actor);
                }
            }
        }

        private void TriggerActor(Actor actor)
        {
            if (!actor.Alive)
                return;

            float sqrDist = (actor.transform.position - this.Spell.transform.position).sqrMagnitude;
            float dist = Mathf.Sqrt(sqrDist);
            float actorRadius = actor.PhysicsComponent.ColliderRadius;

            // An inner hit happens when the centre lies within the inner splash radius of the
            // actor's collider edge: at distance 2.0 with collider 0.5 and inner radius 1.8, 2.0 <
            // 2.3 gives Inner, while at 2.5 it would be Outer.
            if( dist < actorRadius + this.param.Inner.splashRadius)
            {
                this.Trigger(actor, this.param.Inner, MessageExtra_HitMeteor.Circles.Inner);
            }

            else
            {
                this.Trigger(actor, this.param.Outer, MessageExtra_HitMeteor.Circles.Outer);
            }
        }

        public override void SetLevel(int level)
		{
			param.ModifyLevel(this.entry, level);
		}
	}
}
