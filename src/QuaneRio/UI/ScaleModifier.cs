/*
 * Animates a uniform local scale from one value to another over a duration in scaled time,
 * optionally on Start using the inspector fields.
 */
using UnityEngine;
using System.Collections;

namespace Assets.QuaneRio.UI
{
    public class ScaleModifier : MonoBehaviour
    {
        public bool runWhenStart;
        public float scaleFrom;
        public float duration = 0.2f;
        public float scaleTo = 1.0f;

        protected Transform tr;

        void Awake()
        {
            tr = GetComponent<Transform>();
        }

        void Start()
        {
            if (runWhenStart)
            {
                StartAction(scaleFrom, scaleTo, duration);
            }
        }

        public void StartAction(float from, float to, float duration)
        {
            StartCoroutine(Execute(from, to, duration));
        }

        public IEnumerator Execute(float from, float to, float duration)
        {
            float curr = Time.time;

            while (true)
            {
                float diff = Time.time - curr;
                // Mathf.Lerp clamps t, so late frames hold the target; going from 0 to 1 over 0.2
                // s, a frame at 0.1 s gives scale 0.5.
                float t = diff / duration;
                float lerp = Mathf.Lerp(from, to, t);

                var scale = new Vector3(lerp, lerp, lerp);
                tr.localScale = scale;

                yield return null;

                // Checked after the yield, so the frame that reached t >= 1 is shown before the
                // loop ends.
                if (t >= 1.0f)
                    break;
            }

            // fix scale
            tr.localScale = new Vector3(to, to, to);
        }
    }
}
