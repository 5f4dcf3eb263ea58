/*
 * Shared lifecycle for spells that fall to a target point and then act on actors inside a circle.
 * Execute runs BeginMove, which flies the spell and highlights actors under its landing circle,
 * then swaps to the trigger effect, calls OnSpellEnter and ticks until SkillDuration has elapsed.
 * Each tick rebuilds the set of applicable actors and compares it with the previous set to drive
 * OnEnter, TickSpell, OnTick and OnExit in the derived class. After the duration, remaining actors
 * get OnExit, OnSpellExit runs, and the coroutine waits for the trigger effect's particles to
 * finish.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.Heartbeat;
using Assets.QuaneRio.MathLib;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Effects;

namespace Assets.Game.Spells
{
    abstract class DroppableSpellLogic : ISpellLogic
    {
        private readonly Spell _spell;
        /// <summary>
        /// prevActors and currActors hold last tick's and this tick's applicable actors; the
        /// difference between them decides who enters and who leaves.
        /// </summary>
        private readonly List<Actor> prevActors = new List<Actor>(20);
        private readonly List<Actor> currActors = new List<Actor>(20);
        /// <summary>
        /// Not readonly because it is passed by ref to finder.Find, which C# does not allow for a
        /// readonly field outside a constructor.
        /// </summary>
        private IList<Entity> splashFindCache = new List<Entity>(20);
        private readonly SplashDamageEntityFinder finder = new SplashDamageEntityFinder();
        private readonly EffectPoolGroup poolgroup;
        private readonly List<Actor> tmpActorList = new List<Actor>(20);
        private readonly ActorColorType hoverColorType;
        /// <summary>
        /// Tracks the hover colour applied to actors during the fall, so it can be updated as a
        /// group and removed on arrival.
        /// </summary>
        private AppliedColorEffectSet blinkEffectSet = new AppliedColorEffectSet();

        protected abstract bool IsApplyable(Actor actor);

        public abstract float ValidRadius { get; }

        public abstract float DisplayRadius { get; }

        public abstract DroppableSpellEffect.StopType DropEffectStopType { get; }

        public abstract DroppableSpellEffect.StopType TriggerEffectStopType { get; }

        public abstract void Reset();

        public abstract void SetLevel(int level);

        protected abstract float SkillDuration { get; }

        protected abstract float SKillEffectDisplayDuration { get; }

        protected abstract Team TargetTeam { get; }

        public DroppableSpellLogic(Spell spell, SpellDataEntry entry, EffectPoolGroup poolgroup)
        {
            this._spell = spell;
            this.poolgroup = poolgroup;
            var wrapper = new SpellEntryWrapper(entry);
            this.hoverColorType = wrapper.hoverType;
        }

        protected Spell Spell
        {
            get { return this._spell; }
        }

        private TrajectoryMover Mover
        {
            get { return this._spell.Mover; }
        }

        protected IEnumerator BeginMove()
        {
            SecondTimer timer;
            Clock.Global.CreateTimer(out timer, isThreadSafe: true);

            var currpos = this.Spell.Transform.position;
            var targetpos = this._spell.TargetPosition;

            Mover.Initialize(this.Spell.Gravity, currpos, targetpos, this.Spell.MaxSpeed, this.Spell.Transform);

            this.Spell.droppableSpellEffect.PlayDropEffect();
            this.Spell.ShowEntity();

            while (!Mover.IsArrive)
            {
                float dt = Time.deltaTime;
                // A zero dt, as when the game is paused, leaves the mover where it is.
                if (dt > 0.0f)
                {
                    Mover.Update(targetpos, dt);
                }

                this.tmpActorList.Clear();

                this.splashFindCache.Clear();
                // Highlights targets around the landing point within DisplayRadius, recomputed
                // every frame so actors walking in or out of the circle gain or lose the hover
                // colour.
                this.finder.Find(this.Spell.World, this.TargetTeam, targetpos, this.DisplayRadius, ref this.splashFindCache);
                for (int i = 0; i < this.splashFindCache.Count; ++i)
                {
                    var entity = this.splashFindCache[i];
                    var actor = entity as Actor;

                    if (!this.IsApplyable(actor))
                        continue;

                    this.tmpActorList.Add(actor);
                }

                this.blinkEffectSet.UpdateBulk(this.tmpActorList, this.hoverColorType);

                yield return null;
            }

            this.blinkEffectSet.RemoveAll(this.hoverColorType);

            this.prevActors.Clear();
            this.currActors.Clear();

            Clock.Global.RemoveTimer(timer);

            // Snaps to the exact target, so Tick, which centres its search on the transform,
            // measures from the landing point rather than from wherever the last mover step
            // stopped.
            this.Spell.transform.position = targetpos; //really important
        }

        protected virtual void OnEnter(Actor actor)
        {

        }

        protected virtual void OnExit(Actor actor)
        {

        }

        protected virtual void TickSpell(float dt)
        {

        }

		protected virtual void OnTick(Actor actor, float dt)
        {

        }

		protected virtual void OnSpellEnter() {

		}

		protected virtual void OnSpellExit() {

		}

        public virtual IEnumerator Execute()
        {
            yield return this.BeginMove();

			this.TransitMoveTriggerEffect();

			this.currActors.Clear();
            this.prevActors.Clear();

            SecondTimer timer;
            Clock.Global.CreateTimer(out timer, isThreadSafe: true);

            // Starts at -1 so the first pass ticks; after that, a frame in which the timer has not
            // advanced is skipped.
            float prevElapsed = -1.0f;
			this.OnSpellEnter();
            while (timer.Elapsed <= this.SkillDuration)
            {
                if (prevElapsed != timer.Elapsed)
                {
                    this.Tick(timer);
                    prevElapsed = timer.Elapsed;
                }

                yield return null;
            }

            // Actors still inside when the duration ends get OnExit here, since Tick only calls it
            // for actors that have left the circle.
            for (int i = 0; i < this.prevActors.Count; ++i)
            {
                this.OnExit(this.prevActors[i]);
            }

			this.OnSpellExit();

            yield return this.BeginWaitUntilEffectFinish(timer);

			Clock.Global.RemoveTimer(timer);
        }

		protected void TransitMoveTriggerEffect()
		{
			this.Spell.droppableSpellEffect.StopDropEffect(this.DropEffectStopType);
			this.Spell.droppableSpellEffect.PlayTriggerEffect();
			this.Spell.droppableSpellEffect.PlayArriveEffect();
			this.Spell.HideEntity();
			this.Spell.HideDeployPoint();
		}

		static readonly WaitForSeconds waitEffectFinishYield = new WaitForSeconds(0.1f);
		protected IEnumerator BeginWaitUntilEffectFinish(SecondTimer timer)
		{
			// Keeps the trigger effect on screen until the same timer passes
			// SKillEffectDisplayDuration, then polls every 0.1 s through one shared WaitForSeconds
			// until all particles are done.
			while (timer.Elapsed <= this.SKillEffectDisplayDuration)
			{
				yield return null;
			}

			this.Spell.droppableSpellEffect.StopTriggerEffect(this.TriggerEffectStopType);

			while (false == this.Spell.droppableSpellEffect.IsAllParticlesFinish)
			{
				yield return waitEffectFinishYield;
			}
		}

        private void Tick(SecondTimer timer)
        {
            // With time stopped, nothing is ticked and the actor sets are left as they were.
            if (Time.timeScale == 0.0f)
                return;

            var center = this.Spell.transform.position;

            this.PreUpdateActorList(center, this.ValidRadius);

            // Example: previous {A, B} and current {B, C} give OnEnter for C, OnTick for B and C
            // and OnExit for A, and then previous becomes {B, C}.
            for (int i = 0; i < this.currActors.Count; ++i)
            {
                var actor = this.currActors[i];
                if (!this.prevActors.Contains(actor))
                {
                    this.OnEnter(actor);
                }
            }

            float lastElapsed = timer.LastTick;
            // TickSpell runs before any OnTick, so a derived class can compute per-tick state,
            // such as a pulse count, that OnTick then applies to each actor; a LastTick of zero
            // skips both.
            if (lastElapsed > 0.0f)
            {
                this.TickSpell(timer.LastTick);

                for (int i = 0; i < this.currActors.Count; ++i)
                {
                    var actor = this.currActors[i];
                    this.OnTick(actor, timer.LastTick);
                }
            }

            for (int i = 0; i < this.prevActors.Count; ++i)
            {
                var actor = this.prevActors[i];
                if (!this.currActors.Contains(actor))
                {
					this.OnExit(actor);
                }
            }

            this.PostUpdateActorList();
        }


        private void PreUpdateActorList(Vector3 center, float radius)
        {
            this.currActors.Clear();

            this.splashFindCache.Clear();
            this.finder.Find(this.Spell.World, this.TargetTeam, center, radius, ref this.splashFindCache);
            for (int i = 0; i < this.splashFindCache.Count; ++i)
            {
                var entity = this.splashFindCache[i];
                var actor = entity as Actor;

                if (!this.IsApplyable(actor))
                    continue;

                this.currActors.Add(actor);
            }
        }

        private void PostUpdateActorList()
        {
            this.prevActors.Clear();
            this.prevActors.AddRange(currActors);
        }
    }
}
