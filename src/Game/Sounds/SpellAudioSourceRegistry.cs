/*
 * A global list of spell AudioSourcePauser components that are muted, paused and resumed together.
 * AudioSourcePauser adds itself in Awake and removes itself in OnDestroy. Mute, Pause and UnPause
 * forward to each entry in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Sounds
{
    internal class SpellAudioSourceRegistry : IPausable, IMutable
    {
        public static readonly SpellAudioSourceRegistry Instance = new SpellAudioSourceRegistry();

        private readonly List<AudioSourcePauser> elems = new List<AudioSourcePauser>();

        public SpellAudioSourceRegistry()
        {
        }

        public void Add(AudioSourcePauser s)
        {
            // Skips duplicates, so no component is forwarded to twice.
            if (!this.elems.Contains(s))
            {
                this.elems.Add(s);
            }
        }

        public void Remove(AudioSourcePauser s)
        {
            // Removing a component that is not in the list does nothing.
            this.elems.Remove(s);
        }

        public bool Mute
        {
             // The value is not stored, so a component added afterwards keeps its own mute state.
             set
             {
                    for (var i = 0; i < this.elems.Count; i++)
                    {
                        this.elems[i].Mute = value;
                    }
             }
        }

        public void Pause()
        {
            for (var i = 0; i < this.elems.Count; i++)
            {
                this.elems[i].Pause();
            }
        }

        public void UnPause()
        {
            for (var i = 0; i < this.elems.Count; i++)
            {
                this.elems[i].UnPause();
            }
        }
    }
}
