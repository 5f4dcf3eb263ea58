/*
 * Shows the guide line image with a sprite chosen by LineMode, or disables the image for Hide.
 * Awake only asserts that the sprites and the image are assigned; nothing is shown until SetMode
 * is called, for example by CraneGuide.
 */
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Cursors
{
    public class CraneGuideLine : BaseBehaviour
    {
        public enum LineMode
        {
            Hide, Available, Invalid, Relocate
        }

        [SerializeField]
        Sprite sprite_available;
        [SerializeField]
        Sprite sprite_invalid;
        [SerializeField]
        Sprite sprite_relocate;
        [SerializeField]
        Image img_line;

        [SerializeField]
        LineMode mode;

        public LineMode Current
        {
            get { return mode; }
        }        
        void Awake()
        {
            Debug.Assert(sprite_available != null);
            Debug.Assert(sprite_invalid != null);
            Debug.Assert(sprite_relocate != null);
            Debug.Assert(img_line != null);
        }

        /// <summary>
        /// Hide only disables the image and leaves its last sprite in place. Each visible mode
        /// re-enables the image and then assigns its own sprite.
        /// </summary>
        public void SetMode(LineMode mode)
        {
            this.mode = mode;

            switch (mode)
            {
                case LineMode.Available:
                    {
                        img_line.enabled = true;
                        img_line.sprite = sprite_available;
                    }
                    break;
                case LineMode.Invalid:
                    {
                        img_line.enabled = true;
                        img_line.sprite = sprite_invalid;
                    }
                    break;
                case LineMode.Relocate:
                    {
                        img_line.enabled = true;
                        img_line.sprite = sprite_relocate;
                    }
                    break;
                case LineMode.Hide:
                    {
                        img_line.enabled = false;
                    }
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
        }
    }
}
