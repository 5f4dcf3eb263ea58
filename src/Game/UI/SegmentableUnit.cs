/*
 * Draws one segment of a SegmentableBar from a fill between 0 and 1, either on a non-interactive
 * Slider or by swapping an empty image for a full one, as mode selects. Start prepares slider
 * mode, and the Value setter dispatches on mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI 
{
    public class SegmentableUnit : MonoBehaviour
    {
        public enum Mode {
            Slider,
            Full
        }

        [SerializeField]
        private Slider  slider;
        [SerializeField]
        private Image   emptyImage;
        [SerializeField]
        private Image   fullImage;

        [SerializeField]
        private Mode mode;

        void Start()
        {
            switch (mode) {
                case Mode.Slider:
                    Initialize_Slider ();
                    break;
                case Mode.Full:
                    Initialize_Full ();
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
        }

        void Initialize_Slider()
        {
            // Falls back to a Slider on the same GameObject when none was assigned.
            if (slider == null) {
                slider = GetComponent<Slider> ();
            }
            Debug.Assert(slider != null);
            // Makes the slider display only, so it moves only through the Value setter.
            slider.interactable = false;
        }
        void Initialize_Full()
        {
            // nothing
        }

        public float Value
        {
            set {
                switch (mode) {
                    case Mode.Slider:
                        SetValue_Slider (value);
                        break;
                    case Mode.Full:
                        SetValue_Full (value);
                        break;
                    default:
                        Debug.Assert(false, "do not reach");
                        break;
                }
            }
        }

        void SetValue_Full(float val)
        {
            // Any nonzero fill, including a partial 0.5, shows the full image.
            if (val == 0f) {
                emptyImage.enabled = true;
                fullImage.enabled = false;
            }
            else {
                emptyImage.enabled = false;
                fullImage.enabled = true;
            }
        }

        void SetValue_Slider(float val)
        {
            // SegmentableBar can set Value from its Awake before this object's Start runs, so the
            // slider lookup is repeated here.
            if (slider == null) {
                slider = GetComponent<Slider> ();
            }
            // Maps the 0-to-1 fill onto the slider's range: with minValue 0 and maxValue 20, a
            // fill of 0.5 gives 10.
            float newval = val * (slider.maxValue - slider.minValue) + slider.minValue;
            slider.value = newval;
        }
    }
}
