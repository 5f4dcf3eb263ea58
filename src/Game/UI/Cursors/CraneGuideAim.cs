/*
 * Shows one of three aim images, or none, according to AimMode. Awake raises all three images by
 * CommonSettings.ZFightingFloorOffset so that they sit above the floor surface.
 */
using Assets.Game.Installers;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Cursors
{
    class CraneGuideAim : BaseBehaviour
    {
        [SerializeField]
        Image img_available;
        [SerializeField]
        Image img_invalid;
        [SerializeField]
        Image img_pick;
        Image[] images;
        /// <summary>
        /// Built lazily on first use from the three serialized image references.
        /// </summary>
        private Image[] AimImages
        {
            get
            {
                if (images == null)
                {
                    images = new Image[]
                    {
                        img_available, img_invalid, img_pick
                    };
                }
                return images;
            }
        }

        public enum AimMode
        {
            Hide, Available, Invalid, Relocate
        }
        public AimMode Current
        {
            get { return mode; }
        }

        float floorOffset;
        [SerializeField]
        AimMode mode;

        /// <summary>
        /// Called by Zenject injection. floorOffset is 0 until this runs, so if Awake comes first
        /// the images are not raised.
        /// </summary>
        [Inject]
        public void Construct(CommonSettings commonsettings)
        {
            floorOffset = commonsettings.ZFightingFloorOffset;
        }
        void Awake()
        {
            Debug.Assert(img_available != null);
            Debug.Assert(img_invalid != null);
            Debug.Assert(img_pick != null);
            // Adds the offset to each image's world y once per Awake; for example, an image at y 0
            // with an offset of 0.01 ends at y 0.01.
            foreach(var img in AimImages)
            {
                var pos = img.transform.position;
                pos.y += floorOffset;
                img.transform.position = pos;
            }
        }

        public void SetMode(AimMode mode)
        {
            this.mode = mode;

            if(AimImages.Length == 0)
            {
                images = null;
            }

            // Every image is hidden first so that at most one is visible after the switch, and
            // Hide leaves all of them hidden.
            foreach (var img in AimImages)
            {
                img.gameObject.SetActive(false);
            }
            switch (mode)
            {
                case AimMode.Available:
                    {
                        img_available.gameObject.SetActive(true);
                    }
                    break;
                case AimMode.Invalid:
                    {
                        img_invalid.gameObject.SetActive(true);
                    }
                    break;
                // Relocate is shown with the pick image.
                case AimMode.Relocate:
                    {
                        img_pick.gameObject.SetActive(true);
                    }
                    break;
                case AimMode.Hide:
                    {
                    }
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }


        }

        /// <summary>
        /// Inspector buttons that show each visible mode directly.
        /// </summary>
        [Show]
        void SetAsAvailable()
        {
            SetMode(AimMode.Available);
        }
        [Show]
        void SetAsInvalid()
        {
            SetMode(AimMode.Invalid);
        }
        [Show]
        void SetAsPick()
        {
            SetMode(AimMode.Relocate);
        }
    }
}
