/*
 * Declares pointing raycasts against UI, the crane floor and the spell piece area. FindUINonAlloc
 * writes into an array the caller supplies, so no new array is allocated.
 */
using System.Collections.Generic;
using Assets.QuaneRio.Utils;
using Assets.Game.Arena;
using UnityEngine;

namespace Assets.Game.UI.Cameras
{
    interface IPointingRaycast
    {
        bool FindAnyUI(ref List<SimpleRaycastResult> results);

        GameObject FindUI(out RaycastHit hit);
        int FindUINonAlloc(RaycastHit[] cache);

        bool IsHitCraneFloor(out RaycastHit hit);
        GameObject FindSpellPieceArea(out RaycastHit hit);

    }
}
