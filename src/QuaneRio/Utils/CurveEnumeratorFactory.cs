/*
 * Drives a value along an AnimationCurve over a duration and hands each sample to an abstract
 * Tick, with OnBegin and OnEnd around the run. The scale subclass applies the value as a uniform
 * local scale to tr, which must be set before Begin.
 */
using UnityEngine;
using System.Collections;

namespace Assets.QuaneRio.Utils
{
    abstract class CurveEnumeratorFactory
    {
        readonly AnimationCurve curve;
        readonly float duration;
        readonly bool reverse;

        public abstract void Tick(float val);
        public abstract void OnBegin();
        public abstract void OnEnd();

        public CurveEnumeratorFactory(AnimationCurve curve, float duration, bool reverse)
        {
            this.curve = curve;
            this.duration = duration;
            this.reverse = reverse;
        }

        public IEnumerator Begin()
        {
            OnBegin();

            // The curve's last key time stretches the curve onto 0..1 of progress; the curve must
            // have at least one key.
            var curveLength = curve[curve.length - 1].time;
            float start = Time.time;
            float t = 0;
            while (t < 1)
            {
                var curr = Time.time;
                var elapsed = curr - start;

                t = (elapsed / duration);

                float ratio = t;

                if (reverse)
                    ratio = 1 - t;

                // Example: with the last key at 2 and duration 0.5, 0.1 s elapsed gives t 0.2 and
                // time 0.4, or 1.6 when reversed.
                var time = curveLength * ratio;
                var val = curve.Evaluate(time);

                Tick(val);

                yield return null;
            }

            t = 1;
            if (reverse) t = 1 - t;
            // The last Tick gets 1, or 0 when reversed, rather than a value read from the curve.
            Tick(t);

            OnEnd();
        }
    }

    class ModifySacleByCurveEnumeratorFactory : CurveEnumeratorFactory
    {
        public Transform tr;

        public float scale = 1;

        public ModifySacleByCurveEnumeratorFactory(AnimationCurve curve, float duration, bool reverse)
            : base(curve, duration, reverse) { }
        

        public override void Tick(float val)
        {
            float s = val * scale;
            var scaleVec = new Vector3(s, s, s);
            tr.localScale = scaleVec;
        }

        public override void OnBegin()
        {
            Debug.Assert(tr != null, "tr not exist!");
        }

        public override void OnEnd()
        {
        }
    }
}
