/*
 * Declares a pausable group of cooldown timers keyed by entity type, with a readiness check, a
 * per-type reset, and a normalized timer value.
 */
using Assets.Game.Core;
using UnityEngine;


namespace Assets.Game.Players
{
    interface ICooltimerGroup
    {
        void Resume();
        void Pause();

        bool CanUse(EntityType t);
        void ResetTimer(EntityType t);
        float GetNormalizedValue(EntityType t);
    }
}
