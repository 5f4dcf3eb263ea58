// Stand-in for Unity's VR Samples utilities (VRStandardAssets.Utils), in the game's customised form:
// VRCameraFade keeps the fade alpha (nothing is drawn); BeginFade moves it from one alpha to another
// over its duration in unscaled time and then ends.
using System.Collections;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    public class VRCameraFade : MonoBehaviour
    {
        public static VRCameraFade Instance { get; private set; }

        float alpha;

        public float CurrentAlpha { get { return alpha; } }

        public bool IsFading { get; private set; }

        protected virtual void Awake()
        {
            Instance = this;
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        public void SetAlphaImmediate(float value)
        {
            alpha = Mathf.Clamp01(value);
        }

        /// <summary>Fades from startAlpha to endAlpha over duration seconds (run it with StartCoroutine).</summary>
        public IEnumerator BeginFade(float startAlpha, float endAlpha, float duration)
        {
            IsFading = true;
            float elapsed = 0f;
            SetAlphaImmediate(startAlpha);
            while (elapsed < duration)
            {
                yield return null;
                elapsed += Time.unscaledDeltaTime;
                SetAlphaImmediate(Mathf.Lerp(startAlpha, endAlpha, duration > 0f ? elapsed / duration : 1f));
            }
            SetAlphaImmediate(endAlpha);
            IsFading = false;
        }
    }
}
