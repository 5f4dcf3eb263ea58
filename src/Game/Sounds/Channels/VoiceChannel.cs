/*
 * Voice channels that play a random clip from a supplied list. DummyVoiceChannel accepts clips,
 * ignores them and returns the shared dummy effect from PlayAt. VoiceChannel.SetClips rebuilds its
 * children so that each clip gets its own AudioChannel. The inherited PlayAt then picks randomly
 * among those that are available.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.Sounds.Channels
{
    public class DummyVoiceChannel : IVoiceChannel
    {
        public static readonly DummyVoiceChannel Instance = new DummyVoiceChannel();

        public DummyVoiceChannel()
        {
        }

        #region IBaseChannel Members
        public void SetClips(AudioClip[] clips)
        {
            // do nothing
        }

        public bool Mute { set { } }
        public void Pause() { }
        public ISpawnableSoundEffect PlayAt(Vector3 pos)
        {
            return DummySpawnableSoundEffect.Instance;
        }
        public void UnPause() { }
        #endregion
    }

    public class VoiceChannel : BaseChannel, IVoiceChannel
    {
        public VoiceChannel()
        {
        }

        #region IVoiceChannel Members
        public void SetClips(AudioClip[] clips)
        {
            Debug.Assert(this.chanPrefabs != null && this.chanPrefabs.Length > 0);
            // Unity defers Destroy to the end of the frame, so childCount stays stable while this
            // loop runs.
            for (var i = 0; i < this.transform.childCount; i++)
            {
                var child = this.transform.GetChild(i);
                GameObject.Destroy(child.gameObject);
            }
            
            this.channels = new AudioChannel[clips.Length];
            for (var i = 0; i < clips.Length; i++)
            {
                var clip = clips[i];
                // Prefabs are reused in turn: 5 clips over 2 prefabs use prefab indices 0, 1, 0,
                // 1, 0.
                var prefab = this.chanPrefabs[i % this.chanPrefabs.Length];

                var go = GameObject.Instantiate<GameObject>(prefab);
                go.SetParent(this.gameObject);
                go.transform.localPosition = Vector3.zero;

                go.name = string.Format("AudioChannel_{0}", clip.name);

                var ac = go.MustGetComponent<AudioChannel>();
                // Each AudioChannel holds exactly one clip, so choosing a random channel also
                // chooses the clip.
                ac.Clip = clip;

                this.channels[i] = ac;
            }
        }
        #endregion
    }
}
