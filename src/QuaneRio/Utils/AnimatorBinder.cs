/*
 * Wraps an Animator that may be missing, so callers can send parameters and play states without
 * their own checks. Parameter, trigger and play commands are dropped silently unless the Animator
 * exists, is enabled and its GameObject is active itself. ResetTrigger and Speed need only a
 * non-null Animator.
 */
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    public class AnimatorBinder
    {
        readonly Animator anim;

        public AnimatorBinder(Animator anim)
        {
            this.anim = anim;
        }

        public Animator Animator { get { return anim; } }

        /// <summary>
        /// True when constructed with null.
        /// </summary>
        public bool IsBlank { get { return anim == null; } }

        public bool CommandExecutable
        {
            get
            {
                if (anim == null) return false;
                if (!anim.enabled) return false;
                // activeSelf ignores parents, so an object under an inactive parent still counts
                // as executable.
                if (!anim.gameObject.activeSelf) return false;
                return true;
            }
        }

        public void SetFloat(string name, float val)
        {
            if (!CommandExecutable) return;
            anim.SetFloat(name, val);
        }

        public void SetTrigger(string name)
        {
            if (!CommandExecutable) return;
            anim.SetTrigger(name);
        }

        public void SetBool(string name, bool val)
        {
            if (!CommandExecutable) return;
            anim.SetBool(name, val);
        }

        public void SetInteger(string name, int val)
        {
            if (!CommandExecutable) return;
            anim.SetInteger(name, val);
        }

        public void ResetTrigger(string name)
        {
            if (anim != null) anim.ResetTrigger(name);
        }

        public float Speed
        {
            get
            {
                // Reports 1, the normal speed, when there is no Animator, so ResetSpeed does
                // nothing then.
                return anim != null ? anim.speed : 1f;
            }
            set
            {
                if (anim != null) anim.speed = value;
            }
        }

        public void ResetSpeed()
        {
            if (Speed != 1f) Speed = 1f;
        }

        /// <summary>
        /// it resets normalized time!
        /// </summary>
        public void PlayFromFirstFrame(string name)
        {
            if (!CommandExecutable) return;
            // Layer 0 and normalized time 0 restart the state from its first frame.
            anim.Play(name, 0, 0);
        }

        /// <summary>
        /// lights out current state
        /// fade in selected state
        /// continue foward animation!
        /// 
        /// does not reset normalized time.
        /// so it returns speed dependent time
        /// </summary>
        public void Play(string name)
        {
            if (!CommandExecutable) return;
            // Uses Animator.Play's default layer and time arguments.
            anim.Play(name);
        }
    }
}
