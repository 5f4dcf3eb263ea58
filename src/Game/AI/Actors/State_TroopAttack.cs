/*
 * Troop attack state that turns toward its target and fires in time with the attack animation.
 * Enter stops movement, starts rotation and starts the BeginTick coroutine, which calls Fire once
 * the troop faces a target, is ready, and its fire timer allows. Fire starts the animation and
 * pauses rotation, the Fire telegram launches the projectile, and the FireEnd telegram resumes
 * rotation. So animState cycles None, BeforeDamage, AfterDamage, None, and Execute checks the
 * target in a way that depends on that phase.
 */
namespace Assets.Game.AI.Actors
{
    using Assets.QuaneRio.Extensions;
    using Assets.Game.AI.Utils;
    using Assets.Game.Core;
    using Assets.Game.Entities;
    using UnityEngine;

    /// <summary>
    /// None means waiting for the next shot. BeforeDamage means the attack animation has started
    /// but no projectile has been fired. AfterDamage means the projectile has been fired and the
    /// phase runs until FireEnd.
    /// </summary>
    public enum TroopAttackAnimStateType
    {
        None,
        BeforeDamage,
        AfterDamage,
    }

    [System.Serializable]
    public class State_TroopAttack : AbstractTroopState, IState<Actor>
    {
        [SerializeField]
        private string waitStateName = string.Empty;
        /// <summary>
        /// Sentinel meaning the animation speed has not been computed yet.
        /// </summary>
        private const float BlankAnimSpeed = -1;

        // 공통변수
        private TroopEventReceiver troopEventReceiver;

        // 상태변수
        [SerializeField]
        private TroopAttackAnimStateType
                animState;

        /// <summary>
        /// The target an attack was started against. Think_BeforeDamage compares it with the
        /// current target to detect a switch before the projectile is fired.
        /// </summary>
        [SerializeField]
        private Entity attackTriggeredEntity;

        [SerializeField]
        private float turnSpeed = 100f;

        /// <summary>
        /// Cleared by Fire and set again by the Fire telegram or an idle tick, so BeginTick cannot
        /// start a second attack in between.
        /// </summary>
        [SerializeField]
        private bool readyAttack = true;

        private readonly EntityStateMachineHelper helper = new EntityStateMachineHelper();
        private readonly AttackingStateTransition phytransition = new AttackingStateTransition();
        private readonly AttackTargetChaser chaser = new AttackTargetChaser();

        /// <summary>
        /// Computed once per state instance and reused on every later Enter.
        /// </summary>
        private float animSpeed = BlankAnimSpeed;
        private bool initialized_common;
        private Coroutine tickCoroutine;

        public State_TroopAttack(string wait, float turnSpeed)
        {
            this.waitStateName = wait;
            this.turnSpeed = turnSpeed;
        }

        private float CalculateAnimSpeed(Actor owner)
        {
            // 애니메이션 시간이 공격속도 값보다 길 경우,
            // 기본값(1배속) 보다 빠르게 재생해준다
            Animator animator = owner.AnimatorBinder.Animator;

            Debug.Assert(animator != null, "애니메이션 없는 적이 설마 최종버전에 남아있겠어?");
            if (animator == null)
            {
                // Without an animator the normal speed of 1 is used.
                return 1f;
            }

            float hitSpeedSec = owner.HitSpeedMilliseconds * 0.001f;
            RuntimeAnimatorController animController = animator.runtimeAnimatorController;

            // 기본 공격 타이밍.
            float maxRate = 1f;

            for (int i = 0; i < animController.animationClips.Length; i++)
            {
                AnimationClip clip = animController.animationClips[i];

                // NOTE : 공격 애니메이션이 아니면 무시
                var name = clip.name;
                if (!name.EndsWith("@Attack"))
                {
                    continue;
                }

                float length = clip.length;

                // NOTE: 짧은 클립. 2초 클립2 0.1초 무시
                if (length < hitSpeedSec)
                {
                    // Clips shorter than the interval would give a rate below 1, so they could
                    // never raise maxRate.
                    continue;
                }

                // 1보다 클 때 즉, 짧은 클립이 있을 때 재생속도 올림.
                float rate = length / hitSpeedSec;

                if (rate > maxRate)
                {
                    maxRate = rate;
                }
            }

            return maxRate;
        }

        private void InitializeCommon(Actor owner)
        {
            // Runs once per instance; the flag is never cleared.
            if (this.initialized_common)
            {
                return;
            }

            this.initialized_common = true;
            if (this.troopEventReceiver == null)
            {
                this.troopEventReceiver = owner.SafeGetComponent<TroopEventReceiver>();
            }

            if (this.animSpeed == BlankAnimSpeed)
            {
                this.animSpeed = CalculateAnimSpeed(owner);
            }
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            Debug.Assert(owner.Category == EntityCategory.Troop);

            this.InitializeCommon(owner);

            // Stops any motion left over from the previous state before attacking.
            owner.PhysicsComponent.velocity = Vector3.zero;
            if (owner.Steering != null)
            {
                owner.Steering.Clear();
            }

            this.phytransition.Enter(owner);

            // Turns the troop toward its target at turnSpeed. Fire pauses this rotation and
            // FireEnd resumes it.
            StartRotation(fsm, owner, this.turnSpeed);

            AnimController.Initialize(owner);
            AnimController.SetStop();

            animState = TroopAttackAnimStateType.None; // 자동회귀 상태 none
            attackTriggeredEntity = null;
            readyAttack = true;

            // The speed is changed only when the clips need speeding up. Exit resets it.
            if (animSpeed > 1f)
            {
                owner.AnimatorBinder.Speed = animSpeed;
            }

            // 타겟팅, 공격가능
            this.tickCoroutine =
            fsm.StartCoroutine(BeginTick(fsm, owner));
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            switch (animState)
            {
                case TroopAttackAnimStateType.None:
                    Think_Idle(fsm, owner);
                    break;

                case TroopAttackAnimStateType.BeforeDamage:
                    Think_BeforeDamage(fsm, owner);
                    break;

                case TroopAttackAnimStateType.AfterDamage:
                    Think_AfterDamage(fsm, owner);
                    break;

                default:
                    UnityEngine.Debug.Assert(false, "do not reach");
                    break;
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            // Exit also ends any attack motion and its sound, so leaving in the middle of an
            // animation does not leave the attack running.
            owner.targetEnt = null;
            this.phytransition.Exit(owner);
            StopRotation(fsm);
            owner.AnimatorBinder.ResetSpeed();
            this.animState = TroopAttackAnimStateType.None;

            owner.TroopFacade.InvokeAttackMotionEnd();
            owner.TroopFacade.StopAttackSfx();

            if (this.tickCoroutine != null)
            {
                fsm.StopCoroutine(tickCoroutine);
                this.tickCoroutine = null;
            }
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
            AttackStateUtility.OnDrawGizmos(fsm, owner);
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            switch (msg.msgtype)
            {
                case TelegramType.Fire:
                    return OnMessage_Fire(receiver, msg);

                case TelegramType.FireEnd:
                    return OnMessage_FireEnd(receiver, msg);
            }

            return false;
        }

        /// <summary>
        /// Moves to AfterDamage even when the target is gone, but only a live target gets a
        /// projectile and a true return.
        /// </summary>
        private bool OnMessage_Fire(Actor receiver, Telegram msg)
        {
            // 회전 시뮬레이션 종료.
            readyAttack = true;
            animState = TroopAttackAnimStateType.AfterDamage;

            if (receiver.targetEnt == null)
                return false;

            // 발사.
            AttackStateUtility.FireProjectile(
                receiver,
                receiver.targetEnt);
            return true;
        }

        /// <summary>
        /// Ends the attack cycle. The phase goes back to None so Think_Idle runs again, and
        /// rotation resumes so the troop can face its target.
        /// </summary>
        private bool OnMessage_FireEnd(Actor receiver, Telegram msg)
        {
            // 공격 끝남.
            animState = TroopAttackAnimStateType.None;
            attackTriggeredEntity = null;
            ResumeRotation();
            return true;
        }

        private void Think_Idle(StateMachine<Actor> fsm, Actor owner)
        {
            this.chaser.UpdateTarget(owner);

            // Set again on every idle tick, so BeginTick may start the next attack.
            readyAttack = true;

            // 타겟이 없어졌으면 상태를 바꾼다
            if (owner.targetEnt == null)
            {
                fsm.ChangeState(waitStateName);
            }
        }

        private void Think_BeforeDamage(StateMachine<Actor> fsm, Actor owner)
        {
            // 상태전이 조건
            // 예상 시나리오
            // 타겟팅 유닛의 시야각 밖으로 움직여나감.
            // 그 사이 적을 놓침

            this.chaser.UpdateTarget(owner);

            // 대기 조건 체크 (회전 끝났는데 다른 타겟을 잡았다.)
            bool chaseOtherEnemyBeforeHitTime = false;

            // 내가 타겟팅한 타겟이 있는데 너는 왜 때리고 있니
            if (attackTriggeredEntity != null
                && owner.targetEnt != attackTriggeredEntity)
            {
                // No projectile was fired, so instead of keeping the cooldown that Fire started,
                // the fire timer is filled, the animation returns to idle and the sound stops.
                chaseOtherEnemyBeforeHitTime = true;
                owner.fireTimer.Fill();

                AnimController.SetInitialIdle();
                owner.TroopFacade.StopAttackSfx();
            }

            if (owner.targetEnt == null)
            {
                // A lost target also leaves the state, but without filling the timer; Exit ends
                // the motion and the sound.
                chaseOtherEnemyBeforeHitTime = true;
            }

            if (chaseOtherEnemyBeforeHitTime)
            {
                fsm.ChangeState(waitStateName);
            }
        }

        /// <summary>
        /// Nothing is checked once the projectile is out; this phase lasts until FireEnd.
        /// </summary>
        private void Think_AfterDamage(StateMachine<Actor> fsm, Actor owner)
        {
        }

        /// <summary>
        /// The leading yield means the first check happens on the next frame. The loop runs until
        /// Exit stops the coroutine.
        /// </summary>
        private System.Collections.IEnumerator BeginTick(
            StateMachine<Actor> fsm, Actor owner)
        {
            while (true)
            {
                yield return null;
                if (!RotationHelper.IsHeadingTarget)
                {
                    continue;
                }

                if (owner.targetEnt == null)
                {
                    continue;
                }

                if (!readyAttack)
                {
                    continue;
                }

                // NOTE : 회전이 다 끝났지만, 발사까지 시간이 남은 상황. (회전이 공격문제보다 빠르다)
                if (!owner.fireTimer.CanFire())
                {
                    continue;
                }

                // Reached only when facing, target, readiness and timer checks all pass on the
                // same frame.
                Fire(fsm, owner);
            }
        }

        /// <summary>
        /// Zeroes the timer to start the cooldown, blocks further attacks until the Fire telegram,
        /// records the target and freezes rotation for the animation.
        /// </summary>
        private void Fire(StateMachine<Actor> fsm, Actor owner)
        {
            owner.fireTimer.SetZero();

            readyAttack = false;
            animState = TroopAttackAnimStateType.BeforeDamage;

            AnimController.SetAttack();
            UnityEngine.Debug.Assert(!AnimController.IsBlank, "공격 애니메이션이 없는 유닛이 있다고?");

            attackTriggeredEntity = owner.targetEnt;
            PauseRotation();
        }
    }
}
