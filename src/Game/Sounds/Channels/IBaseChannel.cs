/*
 * Declares a pausable, mutable sound channel that plays at a world position and returns the
 * spawned effect; a voice channel also accepts its set of clips.
 */
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Sounds.Channels
{
    public interface IBaseChannel : IPausable,IMutable
    {
        ISpawnableSoundEffect PlayAt(Vector3 pos);
    }

    public interface IVoiceChannel : IBaseChannel
    {
        void SetClips(AudioClip[] clips);
    }
}
