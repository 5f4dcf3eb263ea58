using UnityEngine;

namespace Assets.Game.Effects
{
    /// <summary>
    /// Spawns an effect at a transform; CanSpawn tells whether Spawn gives anything.
    /// </summary>
    public interface IEffectSpawner
    {
        bool CanSpawn();
        BaseEffect Spawn();
        BaseEffect Spawn(Transform t);
    }
}
