using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// Shared parts of the troop states: an animation controller bound to the owner in Enter,
    /// and turning toward the target while the state runs. StartRotation runs a
    /// TroopRotationHelper coroutine on the state machine's runner until StopRotation; while
    /// paused the troop keeps turning toward the last position it was heading for.
    /// </summary>
    public abstract class AbstractTroopState
    {
        private readonly ITroopAnimController animController = new TroopAnimController();
        private readonly TroopRotationHelper rotationHelper = new TroopRotationHelper();
        private Coroutine rotationCoroutine;

        protected ITroopAnimController AnimController
        {
            get { return animController; }
        }

        protected TroopRotationHelper RotationHelper
        {
            get { return rotationHelper; }
        }

        /// <summary>
        /// Starts turning the owner toward its target at turnSpeed degrees per second. A rotation
        /// already running for this state is stopped first.
        /// </summary>
        protected void StartRotation(StateMachine<Actor> fsm, Actor owner, float turnSpeed)
        {
            StopRotation(fsm);
            rotationHelper.TurnSpeed = turnSpeed;
            rotationHelper.Enabled = true;
            rotationHelper.ResetTarget();
            rotationCoroutine = fsm.StartCoroutine(rotationHelper.BeginLookTarget(owner));
        }

        protected void StopRotation(StateMachine<Actor> fsm)
        {
            if (rotationCoroutine != null)
            {
                fsm.StopCoroutine(rotationCoroutine);
                rotationCoroutine = null;
            }
        }

        /// <summary>
        /// Stops following the target; the troop keeps facing the position it last turned to.
        /// </summary>
        protected void PauseRotation()
        {
            rotationHelper.Enabled = false;
        }

        protected void ResumeRotation()
        {
            rotationHelper.Enabled = true;
        }
    }
}
