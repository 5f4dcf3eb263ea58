using UnityEngine;

namespace Common
{
    /// <summary>
    /// Three animation curves, one per axis, evaluated together into a Vector3.
    /// </summary>
    public class Vector3Curve
    {
        readonly AnimationCurve x;
        readonly AnimationCurve y;
        readonly AnimationCurve z;

        public Vector3Curve(AnimationCurve x, AnimationCurve y, AnimationCurve z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3 Evaluate(float t)
        {
            return new Vector3(x.Evaluate(t), y.Evaluate(t), z.Evaluate(t));
        }
    }
}
