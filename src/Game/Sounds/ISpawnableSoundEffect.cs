/*
 * Declares a pooled sound effect that plays a clip taken from a pool, can be stopped, and can be
 * moved in world space.
 */
using UnityEngine;

namespace Assets.Game.Sounds
{
    public interface ISpawnableSoundEffect
    {
        bool Play(AudioClip clip, SpawnableSoundEffectPool pool);

        void Stop();
        void SetWorldPosition(Vector3 pos);
    }

}
