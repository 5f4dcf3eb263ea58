/*
 * Moves a projectile actor from its launch point toward its target's hit position, then hands off
 * to an arrival state or a death state. Enter records the start and target positions, reuses or
 * builds a TrajectoryMover for the actor's gravity, and starts the BeginMove coroutine. Each frame
 * that coroutine calls MoveTick and then turns the body and the model along the predicted path.
 * When the mover reports arrival, the coroutine switches to the arrive state. If there was no
 * target at Enter, Execute notifies the launcher and switches to the die state instead.
 */
namespace Assets.Game.AI.Actors
{
    using Assets.QuaneRio.MathLib;
    using Assets.Game.Core;
    using Assets.Game.Entities;
    using System.Collections;
    using UnityEngine;

    public class State_ProjectileMove : IState<Actor>
    {
        private Vector3 targetPos;
        private Vector3 startPos;

        // movement
        private TrajectoryMover mover;

        /// <summary>
        /// Holds the gravity the current mover was built for. The sentinel float.MaxValue means no
        /// mover has been set up yet, so the first Enter always builds one.
        /// </summary>
        private float prevGravity = InvalidGravity;
        private const float InvalidGravity = float.MaxValue;

        // attack logic
        private string arriveStateName;
        private string dieStateName;
        private bool forceDie;

        // 결과적인 direction을 비주얼에 표현
        private bool modelTransformInitialized = false;
        private Transform modelTransform;
        private Coroutine moveCoroutine;

        public State_ProjectileMove(string arrive, string die)
        {
            this.arriveStateName = arrive;
            this.dieStateName = die;
            this.forceDie = false;
        }

        /// <summary>
        /// Gravity of exactly 0 selects the flat calculator and any other value selects the
        /// ballistic one. The mover is kept and reused for as long as gravity stays the same.
        /// </summary>
        private TrajectoryMover CreateMover(float gravity)
        {
            if (gravity == 0)
            {
                return new TrajectoryMover(new FlatTrajectoryCalculator());
            }
            return new TrajectoryMover(new BallisticTrajectoryCalculator());
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            if (!modelTransformInitialized)
            {
                // The model transform is looked up once per state instance and reused on every
                // later Enter.
                modelTransformInitialized = true;
                modelTransform = owner.ProjectileFacade.ModelTransform;
            }

            // Cleared on every Enter so a death flag from an earlier flight does not carry over. A
            // missing target sets it and skips all of the movement setup below.
            forceDie = false;
            if (owner.targetEnt == null)
            {
                forceDie = true;
                return;
            }
            Debug.Assert(owner.targetEnt.Category != EntityCategory.Projectile, "투사체를 조준하면 안된다");
            owner.ShowEntity();

            // pos
            var tf = owner.transform;
            startPos = tf.position;
            targetPos = owner.targetEnt.GetAnyHitPosition();

            // mover 초기화
            if (mover == null || prevGravity == InvalidGravity || prevGravity != owner.Gravity)
            {
                // Rebuilt only when there is no mover yet or the gravity has changed, because the
                // calculator type depends on gravity. Otherwise the existing mover is only
                // re-initialized below.
                mover = CreateMover(owner.Gravity);
            }

            prevGravity = owner.Gravity;

            mover.Initialize(
                owner.Gravity,
                startPos,
                targetPos,
                owner.MaxSpeed,
                owner.transform);

            owner.Transform.position = startPos;

            // Movement runs in this coroutine rather than in Execute. Exit stops it so it cannot
            // call ChangeState after the state has been left.
            this.moveCoroutine = fsm.StartCoroutine(BeginMove(fsm, owner));

            owner.ProjectileFacade.PlayFireEffect();
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            // NOTE : 조기종료 하고도 owner가 살아있다면 살려준다
            if (forceDie)
            {
                // Sends ResetFireCooltime with no delay from this projectile to the actor that
                // launched it, then goes to the die state.
                var launcherId = owner.ProjectileFacade.LauncherId;
                owner.World.MessageQueue.DispatchMessage(
                    0,
                    owner.UniqueID,
                    launcherId,
                    TelegramType.ResetFireCooltime);

                fsm.ChangeState(dieStateName);
                return;
            }
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            if (this.moveCoroutine != null)
            {
                fsm.StopCoroutine(moveCoroutine);
                this.moveCoroutine = null;
            }

            owner.ProjectileFacade.StopTrail();
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
            Color teamColor = EntityDebugDraw.GetTeamColor(owner.Team);
            var ownerPos = owner.transform.position;

            EntityDebugDraw.DrawAttackLine(
                ownerPos,
                targetPos,
                teamColor);

            float range = owner.AttackRange;
            if (range > 0)
            {
                EntityDebugDraw.DrawAttackRange(ownerPos, range);
            }
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }

        /// <summary>
        /// Runs once per frame. On the frame where MoveTick reports arrival, the loop still orients
        /// the projectile and yields, and only switches to the arrive state on the following frame.
        /// </summary>
        private IEnumerator BeginMove(StateMachine<Actor> fsm, Actor owner)
        {
            bool success = true;

            while (success)
            {
                success = MoveTick(fsm, owner);

                var currpos = mover.CurrentPosition;
                var nextpos = mover.Predict();

                // flat 상황에선 y 값이 0이다
                if (nextpos.y == 0)
                {
                    // Copying the current height keeps the direction level instead of pointing
                    // down toward y 0.
                    nextpos.y = currpos.y;
                }

                var dir = (nextpos - currpos);

                // main 바라보는 방향.
                var dir2d = new Vector3(dir.x, 0, dir.z);
                // The body only turns around the vertical axis. Any up or down part of the path is
                // left to the model rotation below.
                var q = Quaternion.LookRotation(dir2d);
                owner.transform.localRotation = q;

                // 포탄 
                if (modelTransform != null)
                {
                    // In the body's local space, zeroing x removes sideways motion, so the model
                    // only pitches up or down about its own forward direction.
                    var localdir = owner.transform.InverseTransformDirection(dir);
                    localdir.x = 0;
                    localdir.Normalize();
                    var localq = Quaternion.LookRotation(localdir);

                    modelTransform.localRotation = localq;
                }

                yield return null;
            }

            fsm.ChangeState(arriveStateName);
        }

        /// <summary>
        /// Returns false once the mover reports arrival, which ends the BeginMove loop.
        /// </summary>
        private bool MoveTick(StateMachine<Actor> fsm, Actor owner)
        {
            // 유도탄이면 계속 타겟을 향해 비행한다
            if (owner.targetEnt != null)
            {
                // While the target still exists, its hit position is refreshed every tick, so the
                // flight follows a moving target. If the target is gone, the last stored position
                // is kept.
                targetPos = owner.targetEnt.GetAnyHitPosition();
                Debug.Assert(owner.targetEnt.Category != EntityCategory.Projectile, "투사체를 조준하면 안된다");
            }

            // Uses Time.deltaTime because this runs inside a coroutine, not from Execute with its
            // dt.
            float dt = Time.deltaTime;
            mover.Update(targetPos, dt);
            if (mover.IsArrive)
            {
                return false;
            }

            return true;
        }
    }
}
