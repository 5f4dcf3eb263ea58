/*
 * Averages the frame rate over windows of about half a second and writes it into a UI Text,
 * colored by thresholds against 60. Fire1 or the F key toggles whether it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.QuaneRio.Utils
{
    public class TextFPSCounter : MonoBehaviour
    {
        public Text text;

        public bool show;

        private const int targetFPS = 60;
        private const float updateInterval = 0.5f;

        private int framesCount;
        private float framesTime;

        public Color stableColor   = Color.green;
        public Color warningColor  = Color.yellow;
        public Color errorColor = Color.red;

        private void Start()
        {
            if(text == null)
            {
                // Falls back to a Text component on the same object when none is assigned.
                text = GetComponent<Text>();
            }
        }

        private void Update()
        {
            if(Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.F))
            {
                show = !show;
            }

            framesCount++;
            // Unscaled time keeps the reading right while timeScale is changed or zero.
            framesTime += Time.unscaledDeltaTime;

            if (framesTime > updateInterval)
            {
                if(text != null)
                {
                    if(show)
                    {
                        // For example, 31 frames in 0.51 s gives about 60.78 FPS.
                        float fps = framesCount / framesTime;

                        text.text = string.Format("{0:F2} FPS", fps);
                        // targetFPS / 2 is integer division, giving 30. Above 55 uses stableColor,
                        // above 30 warningColor, and anything else errorColor.
                        text.color = (fps > targetFPS - 5) ? stableColor : ((fps > targetFPS / 2) ? warningColor : errorColor);
					}
                    else
                    {
                        text.text = string.Empty;
                    }
                }

                // The counters reset even when hidden or when text is null, so every window starts
                // fresh.
                framesCount = 0;
                framesTime = 0.0f;
            }
        }
    }
}
