/*
 * A singleton voice-channel group that loads attack voice clips into each troop audio channel. The
 * base class builds the channels during injection and calls ConfigureChannel for each one, and
 * this override pulls the attack clips registered in AudioClipRegistry. The static Instance is set
 * from both Awake and Initialize and cleared in OnDestroy.
 */
using Assets.Game.Core;
using Assets.Game.Installers.Sounds;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
using Assets.Game.Main;
using Assets.Game.Stages;
using Assets.Game.Entities;

namespace Assets.Game.Sounds.Channels
{
    public class AttackVoiceChannelGroup : BaseVoiceChannelGroup, IInitializable
    {
        public static AttackVoiceChannelGroup Instance { get; private set; }

        void Awake()
        {
            RegisterSingleton();
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }

        protected override void ConfigureChannel(TroopAudioType t, IVoiceChannel chan)
        {
            var assets = AudioClipRegistry.Instance.GetVoiceClips(t);
            // When no attack array is registered, the channel keeps whatever AudioChannels it
            // already had.
            if (assets.attacks != null)
            {
                chan.SetClips(assets.attacks);
            }
        }

        private void RegisterSingleton()
        {
            // Re-registering the same object is allowed because both Awake and Initialize call
            // this. A second, different object only trips the assertion and leaves the first one
            // in place.
            if (Instance == null || Instance == this)
            {
                Instance = this;
            }
            else
            {
                Debug.Assert(false, "singleton already registered");
            }
        }

        #region IInitializable Implementation
        public void Initialize()
        {
            this.RegisterSingleton();
        }

        #endregion
    }
}
