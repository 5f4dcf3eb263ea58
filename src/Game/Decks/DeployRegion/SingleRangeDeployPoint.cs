using UnityEngine;

namespace Assets.Game.Decks.DeployRegion
{
    /// <summary>
    /// Deploy marker with one ring.
    /// </summary>
    public class SingleRangeDeployPoint : AbstractDeployPoint
    {
        [SerializeField]
        Transform ring;

        [SerializeField]
        float radius;

        public float Radius
        {
            get { return radius; }
        }

        public override void UpdateRadius(float radius)
        {
            this.radius = radius;
            ApplyRadius(ring, radius);
        }

        /// <summary>
        /// One ring only, so the largest radius is shown.
        /// </summary>
        public override void UpdateRadius(float[] radii)
        {
            float max = 0f;
            foreach (var r in radii)
            {
                max = Mathf.Max(max, r);
            }
            UpdateRadius(max);
        }
    }
}
