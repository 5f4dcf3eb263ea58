using UnityEngine;

namespace Assets.Game.Decks.DeployRegion
{
    /// <summary>
    /// Deploy marker with several rings, e.g. the deploy spot and a troop's attack range.
    /// </summary>
    public class MultiRangeDeployPoint : AbstractDeployPoint
    {
        [SerializeField]
        Transform[] rings = new Transform[0];

        [SerializeField]
        float[] radii = new float[0];

        public override void UpdateRadius(float radius)
        {
            UpdateRadius(new float[] { radius });
        }

        /// <summary>
        /// Ring i gets radius i; rings without a radius are hidden.
        /// </summary>
        public override void UpdateRadius(float[] radii)
        {
            this.radii = (float[])radii.Clone();
            for (int i = 0; i < rings.Length; i++)
            {
                bool used = i < radii.Length;
                rings[i].gameObject.SetActive(used);
                if (used)
                {
                    ApplyRadius(rings[i], radii[i]);
                }
            }
        }
    }
}
