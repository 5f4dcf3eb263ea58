/*
 * Declares per-stage checks for whether a feature is locked at a stage or unlocks there.
 */
using Assets.Game.Stages;
using UnityEngine;

namespace Assets.Game.Tutorials
{
    public interface IFeatureLock
    {
        bool IsUnlockPoint(StageKey key);

        bool IsLocked(StageKey key);
    }


}
