/*
 * Base for combat input strategies that keeps a set of deploy-area renderers and can show or hide
 * them. The set is either assigned in the inspector or replaced by the renderers of the Alpha
 * team's spawn regions of a chosen category. The pointer and crane input handlers and Cancel are
 * left to subclasses, which call these helpers to toggle the highlight.
 */
using UnityEngine;
using Assets.Game.Core;
using Vexe.Runtime.Types;

using Assets.Game.UI.Cursors;
using Assets.Game.Arena;
using Assets.QuaneRio.Heartbeat;

namespace Assets.Game.UI.Combat
{
    public abstract class AbstractCombatInputStrategy : BaseBehaviour, ICombatInputStrategy
    {
        /// <summary>
        /// Shown and hidden by the one-argument SetDeployAreaVisible; ConnectDeployAreaRenderers
        /// overwrites whatever the inspector assigned.
        /// </summary>
        [SerializeField]
        private Renderer[] deployAreaRenderers;

        public abstract bool StrategyEnabled { get; set; }
        public abstract bool OnClick(PointingDevice pointing, CraneDevice crane);
        public abstract bool OnDragStart(PointingDevice pointing, CraneDevice crane);
        public abstract bool OnDragMove(PointingDevice pointing, CraneDevice crane);
        public abstract bool OnDragFinish(PointingDevice pointing, CraneDevice crane);
        public abstract void Cancel();

        protected void SetDeployAreaVisible(bool visible)
        {
            SetDeployAreaVisible(visible, deployAreaRenderers);
        }

        /// <summary>
        /// A null array does nothing; otherwise every listed renderer gets the same enabled state.
        /// </summary>
        protected void SetDeployAreaVisible(bool visible, Renderer[] renderers)
        {
            if (renderers == null)
                return;
            foreach (var r in renderers)
            {
                r.enabled = visible;
            }
        }

        protected void ConnectDeployAreaRenderers(SpawnRegionCategory category)
        {
            deployAreaRenderers = FindDeployAreaRenderers(category);
        }

        /// <summary>
        /// Reads only the Alpha team's spawn region group and returns one renderer per region, in
        /// region order; a region without a Renderer leaves a null entry.
        /// </summary>
        protected Renderer[] FindDeployAreaRenderers(SpawnRegionCategory category)
        {
            var alphaInfo = SpawnRegionGroup.Find(Team.Alpha);

            var regions = alphaInfo.GetRegions(category);
            var regionRenderers = new Renderer[regions.Length];
            for (int i = 0; i < regions.Length; i++)
            {
                regionRenderers[i] = regions[i].GetComponent<Renderer>();
            }

            return regionRenderers;
        }
    }
}
