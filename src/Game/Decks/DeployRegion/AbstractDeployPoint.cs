using UnityEngine;

namespace Assets.Game.Decks.DeployRegion
{
    /// <summary>
    /// Base of the deploy markers. The marker object itself keeps scale one (FixedPositionConstrain
    /// resets it), so each ring is a child scaled to its radius.
    /// </summary>
    public abstract class AbstractDeployPoint : MonoBehaviour, IDeployPoint
    {
        public bool Visible
        {
            get { return gameObject.activeSelf; }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public abstract void UpdateRadius(float radius);

        public abstract void UpdateRadius(float[] radii);

        /// <summary>
        /// Scales a ring on the floor plane so that its radius is the given one.
        /// </summary>
        protected static void ApplyRadius(Transform ring, float radius)
        {
            if (ring == null)
            {
                return;
            }
            ring.localScale = new Vector3(radius * 2f, 1f, radius * 2f);
        }
    }
}
