/*
 * Two coroutine yield instructions that poll an Animator's layer 0 every interval seconds (0.1 by
 * default) rather than every frame. WaitForAnimTransition finishes when the current state's
 * normalizedTime passes 1 and no transition is running. WaitForAnimState finishes when the current
 * state matches a name. Because cooltime starts at 0, both check on the first poll. The
 * AnimatorBinder overloads just forward binder.Animator.
 */
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    class WaitForAnimTransition : CustomYieldInstruction
    {
        private readonly Animator animator;
        private readonly float interval;
        /// <summary>
        /// Seconds left until the next check.
        /// </summary>
        private float cooltime;

        public WaitForAnimTransition(AnimatorBinder binder) : this(binder.Animator) { }
        public WaitForAnimTransition(AnimatorBinder binder, float interval) : this(binder.Animator, interval) { }
        public WaitForAnimTransition(Animator animator) : this(animator, 0.1f) { }
        public WaitForAnimTransition(Animator animator, float interval)
        {
            Debug.Assert(animator != null);

            this.animator = animator;
            this.interval = interval;

            cooltime = 0f;
        }

        public override bool keepWaiting
        {
            get
            {
                // A destroyed or unassigned animator ends the wait instead of throwing.
                if (animator == null)
                    return false;

                if (cooltime <= 0f)
                {
                    // With interval 0.1 at 60 FPS (dt about 0.0167), after a check the timer runs
                    // down over roughly six frames, and then the next check happens.
                    cooltime = interval;

                    if (IsAnimTransitionFinished(animator))
                        return false;
                }

                // Time.deltaTime is scaled, so with timeScale 0 no check happens after the first
                // one.
                float dt = Time.deltaTime;
                cooltime -= dt;

                return true;
            }
        }

        public static bool IsAnimTransitionFinished(Animator anim)
        {
            // For a looping state normalizedTime keeps growing past 1, so this becomes true after
            // the first loop whenever no transition is running.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !anim.IsInTransition(0))
            {
                return true;
            }

            return false;
        }
    }

    class WaitForAnimState : CustomYieldInstruction
    {
        private readonly Animator animator;
        private readonly float interval;
        private readonly string statename;
        private float cooltime;

        public WaitForAnimState(AnimatorBinder binder, string statename) : this(binder.Animator, statename) { }
        public WaitForAnimState(AnimatorBinder binder, string statename, float interval) : this(binder.Animator, statename, interval) { }
        public WaitForAnimState(Animator animator, string statename) : this(animator, statename, 0.1f) { }
        public WaitForAnimState(Animator animator, string statename, float interval)
        {
            Debug.Assert(animator != null);

            this.animator = animator;
            this.interval = interval;
            this.statename = statename;

            cooltime = 0f;
        }
        public static bool EqualStateName(Animator anim, string state)
        {
            var AnimState = anim.GetCurrentAnimatorStateInfo(0);

            bool b = AnimState.IsName(state);

            return b;
        }

        /// <summary>
        /// While a transition into the target state is running, the current state is still the old
        /// one, so the wait continues until the transition completes.
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                if (cooltime <= 0f)
                {
                    cooltime = interval;

                    if (EqualStateName(animator, statename))
                        return false;
                }

                float dt = Time.deltaTime;
                cooltime -= dt;

                return true;
            }
        }
    }
}
