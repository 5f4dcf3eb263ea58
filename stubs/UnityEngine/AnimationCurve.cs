// Stand-in for the Unity engine (UnityEngine): AnimationCurve and Keyframe. Evaluate is Unity's cubic Hermite between keys,
// clamped to the first / last key outside them; an infinite tangent makes the segment a step.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        // Unity exposes these as properties; fields here so serialized data (JSON) names them directly.
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
    }

    [Serializable]
    public class AnimationCurve
    {
        // Unity exposes keys as a property; a field here so serialized data (JSON) names it directly. Kept sorted by time.
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public AnimationCurve() : this(new Keyframe[0]) { }

        public int length => keys == null ? 0 : keys.Length;

        public Keyframe this[int index] => keys[index];

        public float Evaluate(float time)
        {
            int n = length;
            if (n == 0) return 0f;
            if (n == 1 || time <= keys[0].time) return keys[0].value;
            if (time >= keys[n - 1].time) return keys[n - 1].value;
            int i = 0;
            while (i < n - 2 && time >= keys[i + 1].time) i++;
            Keyframe k0 = keys[i], k1 = keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
        }
    }
}
