/*
 * Ties one AudioSource to the spell-audio group so it can be muted, paused and resumed with the
 * others. When its type is Spell, which is the default, the component adds itself to
 * SpellAudioSourceRegistry.Instance in Awake and removes itself in OnDestroy. The registry then
 * drives its Mute, Pause and UnPause. Each of those does nothing while no AudioSource is attached.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Sounds
{
    internal class AudioSourcePauser : BaseBehaviour, IPausable, IMutable
    {
        public enum AudioType
        {
            None,
            Spell
        }

        [SerializeField]
        private AudioSource audiosource;
        [SerializeField]
        private AudioType audiotype = AudioType.Spell;

        public AudioSourcePauser()
        {
        }

        [Show]
        private void ConnectComponents ()
        {
            if (this.audiosource == null)
            {
                this.audiosource = base.gameObject.GetComponent<AudioSource>();
            }
        }

        [Inject]
        public void Construct()
        {
            this.ConnectComponents();
        }

        private void Awake()
        {
            // AudioType.None opts out of registration, which leaves the source outside any group
            // control.
            switch (this.audiotype)
            {
                case AudioType.Spell:
                    SpellAudioSourceRegistry.Instance.Add(this);
                    break;
            }
        }

        private void OnDestroy()
        {
            switch (this.audiotype)
            {
                case AudioType.Spell:
                    SpellAudioSourceRegistry.Instance.Remove(this);
                    break;
            }
        }

        public bool Mute
        {
            set
            {
                if (this.audiosource == null)
                {
                    return;
                }
                this.audiosource.mute = value;
            }
        }

        public void Pause()
        {
            if (this.audiosource == null)
            {
                return;
            }
            this.audiosource.Pause();
        }

        public void UnPause()
        {
            if (this.audiosource == null)
            {
                return;
            }
            this.audiosource.UnPause();
        }
    }
}
