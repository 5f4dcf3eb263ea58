/*
 * Runs a troop's death as a state-machine state: Enter freezes physics and hides the shadow, and
 * the first Execute starts the BeginDie coroutine. BeginDie plays the death animation, spawns
 * smoke and a sound, and then removes the actor from the world. A HitMeteor message can arrive at
 * any time during this state. It arms the knockback, which Execute then drives frame by frame
 * through knockbackPhase (None, Begin, Tick, Finish) while the coroutine keeps running in
 * parallel. Exit undoes the knockback and constraint changes.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Installers;
using Assets.Game.Sounds;
using Assets.Game.Stages;
using System.Collections;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    [System.Serializable]
    public class State_TroopDie : AbstractTroopState, IState<Game.Core.Actor>
    {
        /// <summary>
        /// One calculator is shared by every frame of this state; Message_HitMeteor sets its center
        /// and radius before Execute first ticks it.
        /// </summary>
        private readonly KnockbackCalculator knockback = new KnockbackCalculator(
            0.5f, KnockbackType.Meteor);

        /// <summary>
        /// Set in Enter and cleared on the first Execute, so BeginDie is started exactly once per
        /// entry into this state.
        /// </summary>
        private bool isFirstRunning;
        /// <summary>
        /// Written by Message_HitMeteor (Begin) and by Execute (Tick, Finish); Exit reads it to
        /// decide whether a knockback has to be undone.
        /// </summary>
        private KnockbackPhaseType knockbackPhase;

        public const float WaitingInterval = 0.5f;
        private const float bodyWaitDuration = 0.8f;

        //=============

        public State_TroopDie()
        {
        }

        //==========

        public void Enter(StateMachine<Game.Core.Actor> fsm, Game.Core.Actor owner)
        {
            // Both flags are reset here because the same state object is reused every time the
            // actor enters this state.
            knockbackPhase = KnockbackPhaseType.None;
            isFirstRunning = true;
            // Physics is disabled and all constraints are fixed so the body stays in place;
            // Execute loosens the constraints only while a meteor knockback is running.
            owner.PhysicsComponent.Disable();
            owner.PhysicsComponent.FixAllConstraints();
            owner.SetShadowVisible(false);

            float delay = CommonSettings.Instance.delay_hideTroopStatusBarAfterDead;
            // The coroutine runs on the state machine, so the status bar stays visible for the
            // configured delay after death and is hidden later.
            fsm.StartCoroutine(BeginDelayedHideStatusBar(owner, delay));

            AnimController.Initialize(owner);
            owner.TroopFacade.StopAttackSfx();
        }

        private IEnumerator BeginDelayedHideStatusBar(Game.Core.Actor owner, float delay)
        {
            yield return new WaitForSeconds(delay);
            owner.HideStatusBar();
        }

        public void Execute(StateMachine<Game.Core.Actor> fsm, Game.Core.Actor owner, float dt)
        {
            // An actor whose animator binder is blank has no death animation to wait for, so it is
            // removed at once and the coroutine is skipped.
            if (owner.AnimatorBinder.IsBlank)
            {
                RemoveFromWorld(owner);
                return;
            }

            if (isFirstRunning)
            {
                isFirstRunning = false;
                // Started here rather than in Enter, so it only runs once Execute has confirmed
                // the animator binder is not blank.
                fsm.StartCoroutine(BeginDie(fsm, owner));
            }

            if (knockbackPhase != KnockbackPhaseType.None)
            {
                // Begin is seen for only one frame: it releases the constraints fixed in Enter and
                // moves on to Tick, so setup happens once per hit.
                if (knockbackPhase == KnockbackPhaseType.Begin)
                {
                    knockbackPhase = KnockbackPhaseType.Tick;
                    owner.PhysicsComponent.ReleaseConstraints();
                    knockback.EnterKnockbackState(owner);
                }

                knockback.Tick(owner, dt);

                // The Finish guard makes the exit step run only once, even though Tick is still
                // called on later frames.
                if (knockbackPhase != KnockbackPhaseType.Finish
                    && knockback.IsFinish(owner))
                {
                    knockbackPhase = KnockbackPhaseType.Finish;
                    knockback.ExitKnockbackState(owner);
                    // Constraints are fixed again once the knockback finishes, returning the body
                    // to the frozen pose it had on Enter.
                    owner.PhysicsComponent.FixAllConstraints();
                }
            }
        }

        /// <summary>
        /// Spawns the pooled kill-reward effect at the actor's KillReward transform, writes the
        /// money value from KillRewardCalculator for this entity type and level, and reparents the
        /// effect to that transform.
        /// </summary>
        private void ShowKillReward(Game.Core.Actor owner)
        {
            // 킬 보상을 보여주는게 꼭 필요한 시점이라 불변조건을 넣었다.
            Transform trKillReward = owner.KnownTransforms.KillReward;
            Debug.Assert(trKillReward != null, "킬 보상을 보여줄 위치가 없다");

            Vector3 pos = trKillReward.position;

            EffectPool pool = CombatEffectPool.Instance.KillRewardPool;
            // The pool returns a general item; its KillReward UI component is only reachable after
            // the cast to KillRewardEffect.
            var poolitem = pool.Spawn(pos);
            KillRewardEffect ef = poolitem as KillRewardEffect;
            
            Game.UI.Combat.KillReward ui = ef.KillReward;
            // 킬 보상 계산
            int killreward = KillRewardCalculator.Calculate(
                owner.EntityType, owner.Level);
            ui.SetMoney(killreward);

            // 이펙트가 위치를 따라가는 경우
            // 이펙트 밑에 붙이기를 하지 않으면, 스폰 위치에 이펙트가 고정된다.
            ef.transform.SetParent(trKillReward, true);
        }

        /// <summary>
        /// Death sequence: notify the facade, show a reward for Bravo troops, play the dead
        /// animation, wait for its transition, spawn smoke and a sound at a hit position, then
        /// reset the animation, hide the entity and remove it from the world.
        /// </summary>
        IEnumerator BeginDie(StateMachine<Game.Core.Actor> fsm, Game.Core.Actor owner)
        {
            // OnDeath is called before any yield, so it happens in the same frame the coroutine
            // starts.
            owner.TroopFacade.OnDeath();

            // 적에게 주는 킬 보상을 계산하여 보여준다.
            if (owner.Team == Team.Bravo)
            {
                ShowKillReward(owner);
            }

            AnimController.SetDead();
            // A frame passes after SetDead before WaitForAnimTransition starts polling the binder.
            yield return null;

            // 전환을 기다린다.
            yield return new WaitForAnimTransition(owner.AnimatorBinder);

            CombatEffectPool effectpool = CombatEffectPool.Instance;
            EffectPool pool = effectpool.TroopDeadSmokePool;
            // The smoke effect and the sound both use this one position.
            Vector3 pos = owner.GetAnyHitPosition();
            BaseEffect effect = pool.Spawn(pos);

            // 죽는 소리 재생
            WeightType weight = owner.TroopEntryWrapper.weight;
            // The smoke clip is chosen by the troop's weight class; a null clip simply plays no
            // sound.
            AudioClip clip = AudioClipRegistry.Instance.Characters.GetSmokeClip(weight);
            if ( clip != null )
            {
                SFXServiceLocator.GetService().Play_CombatSfx(clip, pos);
            }

            yield return null;

            // The animation is reset to initial idle before the entity is hidden and removed.
            AnimController.SetInitialIdle();
            owner.HideEntity();
            owner.World.Remove(owner);
        }

        /// <summary>
        /// Undoes any knockback that was started and releases the constraints fixed in Enter, so
        /// the actor leaves this state without a locked physics body.
        /// </summary>
        public void Exit(StateMachine<Game.Core.Actor> fsm, Game.Core.Actor owner)
        {
            if (knockbackPhase != KnockbackPhaseType.None)
            {
                knockback.ExitKnockbackState(owner);
            }
            owner.PhysicsComponent.ReleaseConstraints();
        }

        /// <summary>
        /// HitMeteor is the only message this state consumes; every other type returns false.
        /// </summary>
        public bool OnMessage(Game.Core.Actor receiver, Telegram msg)
        {
            switch (msg.msgtype)
            {
                case TelegramType.HitMeteor:
                    return Message_HitMeteor(receiver, msg);
            }

            return false;
        }

        //=============================================================

        void RemoveFromWorld(Game.Core.Actor owner)
        {
            owner.World.Remove(owner);
        }

        public void OnDrawGizmos(StateMachine<Game.Core.Actor> fsm, Game.Core.Actor owner)
        {

        }

        /// <summary>
        /// The extra payload is cast directly to MessageExtra_HitMeteor, so a HitMeteor telegram
        /// must carry that type. Setting the phase to Begin hands the rest of the work to Execute
        /// on the next frame.
        /// </summary>
        private bool Message_HitMeteor(Game.Core.Actor receiver, Telegram msg)
        {
            MessageExtra_HitMeteor extra = (MessageExtra_HitMeteor)msg.extra;
            knockback.Initialize(extra.center, extra.outerRadius);

            knockbackPhase = KnockbackPhaseType.Begin;
            return true;
        }
    }

}
