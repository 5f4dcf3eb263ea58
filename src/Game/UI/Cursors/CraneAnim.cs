/*
 * Drives the crane cursor's grab animation from the submit button. A coroutine started on enable
 * waits until both an animator binder and a submit button exist, then polls the button every
 * frame. A press triggers the pinch animation and plays the crane sound, and a release triggers
 * the damp animation. An Idle or Pinch state stops repeated presses or releases from retriggering
 * either animation.
 */
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.UI.Devices;
using Assets.QuaneRio.Utils;
using System.Collections;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Cursors
{
    class CraneAnim : BaseBehaviour
    {
        private enum StateType
        {
            Idle,
            Pinch,
        }

        private AnimatorBinder _animatorBinder;
        private AnimatorBinder AnimatorBinder {
            get { return _animatorBinder; }
        }

        private CraneEffect effect = null;

        private Coroutine tickCoroutine = null;

        private StateType state = StateType.Idle;

        private void Awake()
        {
            // The binder is built only once, from the first child Animator found.
            if (_animatorBinder == null)
            {
                var animator = GetComponentInChildren<Animator>();
                _animatorBinder = new AnimatorBinder(animator);
            }

            // Requires a CraneEffect on the same object, used for the pinch sound.
            effect = gameObject.MustGetComponent<CraneEffect>();
        }

        private void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginTick());
        }

        private void OnDisable()
        {
            // Stops the polling started in OnEnable; a new coroutine is started on each enable.
            StopCoroutine(tickCoroutine);
        }

        private IEnumerator BeginTick()
        {
            // Waits frame by frame until the binder and the device button exist before polling
            // begins.
            while(!CheckTickCoroutineCondition())
            {
                yield return null;
            }

            while(true)
            {
                Tick();
                yield return null;
            }
        }

        private bool CheckTickCoroutineCondition()
        {
            if (AnimatorBinder == null)
            {
                return false;
            }

            //디바이스가 없음
            if(DeviceSubmitButton.Instance == null)
            {
                return false;
            }

            return true;
        }

        private void Tick()
        {
            var submitBtn = DeviceSubmitButton.Instance;
            if (submitBtn != null)
            {
                // Press and release are both checked in the same frame, so if both report true the
                // crane pinches and then releases at once.
                if (submitBtn.IsDown())
                {
                    PinchCrane();
                }
                if (submitBtn.IsUp())
                {
                    ReleaseCrane();
                }
            }
        }

        private void PlayPinchAnim()
        {
            AnimatorBinder.SetTrigger("Pinch");
        }

        private void PlayDampAnim()
        {
            AnimatorBinder.SetTrigger("Damp");
        }

        public void PinchCrane()
        {
            // Repeated calls while already pinched do nothing, so the trigger and sound fire once
            // per grab.
            if (state == StateType.Pinch) return;

            state = StateType.Pinch;
            PlayPinchAnim();
            
            effect.PlaySound();
        }

        public void ReleaseCrane()
        {
            // Releasing while idle does nothing, so the damp trigger fires once per release.
            if (state == StateType.Idle) return;

            state = StateType.Idle;
            PlayDampAnim();
        }
    }
}
