/*
 * Declares crane raycasts: one finds a floor position, and three others find a position, a hit and
 * a spawn region for troops, spells or relocation. Each returns a bool.
 */
using Assets.Game.Arena;
using UnityEngine;


namespace Assets.Game.UI.Cursors
{
    interface ICraneRaycast
    {
        bool FindCraneFloor(out Vector3 pos);
        bool FindTroopSpawnRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region);//전개포크레인 굴리는 장소 레이
        bool FindSpellSpawnRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region);
        bool FindRelocateRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region);


    }
}
