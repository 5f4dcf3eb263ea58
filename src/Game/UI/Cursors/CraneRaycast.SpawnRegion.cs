using Assets.Game.Arena;
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    partial class CraneRaycast
    {
        /// <summary>
        /// Casts straight down from above the crane's floor point onto the spawn layer and returns
        /// the first hit whose SpawnRegion is one of the player's (Alpha) regions of the category.
        /// pos is the hit point flattened to y = 0.
        /// </summary>
        public bool FindSpawnRegion(SpawnRegionCategory category, out Vector3 pos, out RaycastHit hit, out SpawnRegion region)
        {
            pos = Vector3.zero;
            hit = default(RaycastHit);
            region = null;

            Vector3 p;
            if (!FindCranePosition(out p))
            {
                return false;
            }

            var group = SpawnRegionGroup.Find(Team.Alpha);
            if (group == null)
            {
                return false;
            }
            var regions = group.GetRegions(category);

            var ray = CreateRay(p);
            int count = Physics.RaycastNonAlloc(ray, findSpawnRegionCache, maxDistance, SpawnLayerMask);
            for (int i = 0; i < count; i++)
            {
                var candidate = findSpawnRegionCache[i].collider.GetComponent<SpawnRegion>();
                foreach (var r in regions)
                {
                    if (r != candidate)
                    {
                        continue;
                    }

                    hit = findSpawnRegionCache[i];
                    region = candidate;
                    pos = hit.point;
                    pos.y = 0;
                    return true;
                }
            }

            return false;
        }
    }
}
