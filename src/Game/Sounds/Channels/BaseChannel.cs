/*
 * Spreads plays over a set of AudioChannel children, each with its own clip, cooldown and pool.
 * PlayAt picks an available channel starting from a random index and falls back to the shared
 * dummy effect when none is usable. SpawnChannels builds the channel array by instantiating one
 * child per prefab. Mute and pause state is fanned out to every channel.
 */
using System;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.Sounds.Channels
{
    public class BaseChannel : BaseBehaviour, IBaseChannel
    {
        [SerializeField]
        protected AudioChannel[] channels;
        [SerializeField]
        protected GameObject[] chanPrefabs;

        private readonly System.Random random = new System.Random();

        public BaseChannel()
        {
        }

        /// <summary>
        /// Scans every channel once, starting at a random offset and wrapping around: with 3
        /// channels and a start of 2 it checks indices 2, 0, 1. Returns null for an empty array or
        /// when no channel reports Available.
        /// </summary>
        private AudioChannel SelectChannel()
        {
            if (this.channels.Length == 0)
            {
                return null;
            }
            // Next(n) yields 0 through n - 1, so the starting index is always valid.
            var I = this.random.Next(this.channels.Length);
            for (var i = 0; i < this.channels.Length; i++)
            {
                var idx = (i + I) % this.channels.Length;
                var chan = this.channels[idx];
                if (chan.Available)
                {
                    return chan;
                }
            }

            return null;
        }

        public ISpawnableSoundEffect PlayAt(Vector3 pos)
        {
            var chan = SelectChannel();
            if (chan == null)
            {
                return DummySpawnableSoundEffect.Instance;
            }

            return chan.PlayAt(pos);
        }

        protected void SpawnChannels()
        {
            // Replaces the channel array wholesale, with one entry per prefab in the same order;
            // earlier channels are no longer tracked here.
            this.channels = new AudioChannel[this.chanPrefabs.Length];
            for (var i = 0; i < this.chanPrefabs.Length; i++)
            {
                var prefab = this.chanPrefabs[i];

                var go = GameObject.Instantiate<GameObject>(prefab);
                go.SetParent(this.gameObject);
                go.transform.localPosition = Vector3.zero;

                // Names each child after its prefab, so a prefab named P gives AudioChannel_P.
                go.name = string.Format("AudioChannel_{0}", prefab.name);

                var ac = go.MustGetComponent<AudioChannel>();

                this.channels[i] = ac;
            }
        }

        #region IMutable
        public bool Mute
        {
            set 
            {
                foreach (var chan in this.channels)
                {
                    chan.Mute = value;
                }
            }
        }
        #endregion
        #region IPausable
        public void Pause()
        {
            foreach (var chan in this.channels)
            {
                chan.Pause();
            }
        }

        public void UnPause()
        {
            foreach (var chan in this.channels)
            {
                chan.UnPause();
            }
        }
        #endregion
    }
}
