/*
 * Declares two small capabilities: pausing and resuming, and a write-only mute flag.
 */
using UnityEngine;

namespace Assets.Game.Sounds
{
    public interface IPausable
    {
        void Pause();
        void UnPause();
    }

    public interface IMutable
    {
        bool Mute { set; }
    }

}
