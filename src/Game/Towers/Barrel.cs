/*
 * Recoil motion for a turret barrel. BarrelSetting names the transform, axis, offset distance,
 * fire curve and duration. Barrel.BeginFire returns a coroutine that moves the barrel along the
 * axis, following the curve, for fireDuration. When it ends it puts the barrel back where it
 * started and sets the owning turret to Idle.
 */
using Assets.QuaneRio.MathLib;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Game.Towers {
    [Serializable]
    public class BarrelSetting {
        public Transform tr;
        public float offset;
        public Axis3D axis;
        [HideInInspector]
        public AnimationCurve fireCurve;
        [HideInInspector]
        public float fireDuration;
    }

    [Serializable]
    internal class Barrel {
        BarrelSetting settings;

        [NonSerialized]
        Turret turret;

        public Barrel(BarrelSetting settings, Turret turret) {
            this.settings = settings;
            this.turret = turret;
        }

        public IEnumerator BeginFire() {
            var heading = settings.axis.ToVector3();
            return StartFiring(settings.tr, settings.offset, heading, settings.fireDuration);
        }

        IEnumerator StartFiring(Transform tr, float offset, Vector3 heading, float duration) {
            // A zero duration exits at once. This avoids dividing by zero, but the turret is then
            // not set back to Idle.
            if (duration == 0f) yield break;

            var elapsedTime = 0f;
            var initialPos = tr.localPosition;

            while (elapsedTime <= duration) {
                elapsedTime += Time.deltaTime;
                var ratio = elapsedTime / duration;

                // The time ratio is scaled to the curve's last key. For example, if the last key
                // is at 2 and the ratio is 0.25, the curve is sampled at 0.5. On the final frame
                // the ratio can slightly exceed 1.
                var time = settings.fireCurve[settings.fireCurve.length - 1].time * ratio;
                var val = settings.fireCurve.Evaluate(time);
                var nextpos = initialPos + heading * val * offset;

                tr.localPosition = nextpos;

                yield return null;
            }

            // Restores the exact starting position, so the last frame's overshoot does not remain.
            tr.localPosition = initialPos;
            turret.SetState(Turret.StateType.Idle);
        }
    }
}
