using System.Collections.Generic;
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Arena
{
    /// <summary>
    /// One team's side of the arena: the place of its tower, the points its computer player spawns
    /// troops at, and its SpawnRegions (the child objects that carry one), found by category.
    /// </summary>
    public class SpawnRegionGroup : MonoBehaviour
    {
        public Team team;

        /// <summary>
        /// Where the team's tower stands.
        /// </summary>
        public Transform tower;

        /// <summary>
        /// The points where the computer player spawns its troops.
        /// </summary>
        public Transform[] troopPoints = new Transform[0];

        /// <summary>
        /// The group of the given team among the loaded objects, or null when there is none.
        /// </summary>
        public static SpawnRegionGroup Find(Team team)
        {
            var groups = Object.FindObjectsOfType<SpawnRegionGroup>();
            for (int i = 0; i < groups.Length; i++)
            {
                if (groups[i].team == team)
                {
                    return groups[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Every region of the category under this group, inactive ones included.
        /// </summary>
        public SpawnRegion[] GetRegions(SpawnRegionCategory category)
        {
            var found = new List<SpawnRegion>();
            var regions = GetComponentsInChildren<SpawnRegion>(true);
            for (int i = 0; i < regions.Length; i++)
            {
                if (regions[i].Category == category)
                {
                    found.Add(regions[i]);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The first region of the category, or null when the group has none.
        /// </summary>
        public SpawnRegion GetAnyRegion(SpawnRegionCategory category)
        {
            var regions = GetRegions(category);
            return regions.Length > 0 ? regions[0] : null;
        }

        /// <summary>
        /// The transforms of the regions of a point category (for example the tutorial spawn
        /// points, whose names tell the troop to spawn there).
        /// </summary>
        public Transform[] GetPoints(SpawnRegionCategory category)
        {
            var regions = GetRegions(category);
            var points = new Transform[regions.Length];
            for (int i = 0; i < regions.Length; i++)
            {
                points[i] = regions[i].transform;
            }
            return points;
        }

        /// <summary>
        /// Where the team's tower stands.
        /// </summary>
        public Transform GetTower()
        {
            return tower;
        }

        /// <summary>
        /// The points where the computer player spawns its troops.
        /// </summary>
        public Transform[] GetTroopPoints()
        {
            return troopPoints;
        }
    }
}
