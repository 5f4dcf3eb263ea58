/*
 * Finds where the crane points, on the crane floor and in spawn regions. FindCraneFloor takes the
 * shared pointing raycast's hit on the crane floor and flattens it to y 0. The three region
 * finders each pass their own SpawnRegionCategory to FindSpawnRegion.
 */
using Assets.Game.Arena;
using Assets.Game.Players;
using Assets.Game.UI.Cameras;
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    partial class CraneRaycast:ICraneRaycast
    {
        /// <summary>
        /// Single-bit layer masks for the Troop and Spawn layers, computed once from the layer
        /// names.
        /// </summary>
        public static readonly int TroopLayerMask = 1 << LayerMask.NameToLayer("Troop");
        public static readonly int SpawnLayerMask = 1 << LayerMask.NameToLayer("Spawn");
        

        

        float height = 10;
        float maxDistance = 50;

        RaycastHit[] findSpawnRegionCache = new RaycastHit[3];


        /// <summary>
        /// Starts a straight-down ray at height 10 above the x and z of p, ignoring p's own height.
        /// </summary>
        Ray CreateRay(Vector3 p)
        {
            Vector3 origin = p;
            origin.y = height;
            Vector3 dir = Vector3.down;
            var ray = new Ray(origin, dir);
            return ray;
        }


        /// <summary>
        /// Returns false with a zero point when the shared raycast singleton is missing or misses
        /// the crane floor.
        /// </summary>
        bool FindCranePosition(out Vector3 p)
        {
            var pr = SharedPointingRaycast.Instance;
            if (pr == null)
            {
                p = Vector3.zero;
                return false;
            }

            RaycastHit hit;

            bool findResult = pr.IsHitCraneFloor(out hit);
            if (findResult == false)
            {
                p = Vector3.zero;
                return false;
            }

            p = hit.point;
            return true;
        }



        public bool FindCraneFloor(out Vector3 pos)
        {
            Vector3 p;
            bool b = FindCranePosition(out p);
            if (b)
            {
                pos = p;
                // For example, a hit at (3, 0.2, 5) is returned as (3, 0, 5).
                pos.y = 0;
                return true;
            }
            pos = Vector3.zero;
            return false;
        }

        public bool FindTroopSpawnRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region)
        {
            return FindSpawnRegion(SpawnRegionCategory.TroopArea, out pos, out hit, out region);
        }

        public bool FindSpellSpawnRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region)
        {
            return FindSpawnRegion(SpawnRegionCategory.SpellArea, out pos, out hit, out region);
        }

        public bool FindRelocateRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region)
        {
            return FindSpawnRegion(SpawnRegionCategory.RelocateArea, out pos, out hit, out region);
        }

    }
}
