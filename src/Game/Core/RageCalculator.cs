/*
 * Temporarily scales an actor's speed, damage and hit interval. Reset must be called first to bind
 * the actor and save its current stats. Enable multiplies the saved values by the given ratios and
 * writes them to the actor. Disable or Restore writes the saved values back.
 */
using UnityEngine;
using System;

namespace Assets.Game.Core
{
#pragma warning disable 0169

    [Serializable]
    public class RageCalculator
    {
        [SerializeField]
        private bool active = false;
        private Actor actor;
        [SerializeField]
        private int savedSpeedScaled;
        [SerializeField]
        private int savedDamage;
        [SerializeField]
        private int savedHitSpeedMilliseconds;

        [SerializeField]
        private float speedRatio = 1f;
        [SerializeField]
        private float damageRatio = 1f;
        [SerializeField]
        private float hitSpeedRatio = 1f;

        public bool Activated
        {
            get { return active; }
        }


        /// <summary>
        /// Call this while the actor's stats are unboosted, because this snapshot is what Disable
        /// restores.
        /// </summary>
        public void Reset(Actor actor)
        {
            this.actor = actor;
            active = false;
            savedSpeedScaled = actor.SpeedScaled;
            savedDamage = actor.Damage;
            savedHitSpeedMilliseconds = actor.HitSpeedMilliseconds;
        }

        public void Restore()
        {
            actor.Damage = savedDamage;
            actor.SpeedScaled = savedSpeedScaled;
            actor.HitSpeedMilliseconds = savedHitSpeedMilliseconds;
        }

        /// <summary>
        /// The ratios always apply to the saved values, so enabling twice does not compound. For
        /// example, damage 100 with ratio 1.5 gives 150, and a hit interval of 1000 with ratio 0.5
        /// gives 500. With no bound actor, only the flag changes.
        /// </summary>
        public void Enable(float speed, float damage, float hitspeed)
        {
            active = true;
            if (actor == null) { return; }

            speedRatio = speed;
            damageRatio = damage;
            hitSpeedRatio = hitspeed;
            actor.Damage = ApplyDamage(savedDamage);
            actor.SpeedScaled = ApplySpeedScaled(savedSpeedScaled);
            actor.HitSpeedMilliseconds = ApplyHitSpeed(savedHitSpeedMilliseconds);

        }

        public void Disable()
        {
            active = false;
            if (actor == null) { return; }

            this.Restore();
        }

        /// <summary>
        /// Truncates toward zero while active and returns val unchanged otherwise.
        /// </summary>
        private int ApplySpeedScaled(int val)
        {
            return active ? (int)(val * speedRatio) : val;
        }

        private int ApplyDamage(int val)
        {
            return active ? (int)(val * damageRatio) : val;
        }
        private int ApplyHitSpeed(int val)
        {
            return active ? (int)(val * hitSpeedRatio) : val;
        }
    }

#pragma warning restore 0169
}
