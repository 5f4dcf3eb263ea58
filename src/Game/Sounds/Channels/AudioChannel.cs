/*
 * Plays one clip through the sound-effect pool on the same GameObject, with a per-channel
 * cooldown. PlayAt passes the clip and position to the pool when the pool has capacity and the
 * cooldown has passed; otherwise it returns the shared dummy effect. Mute, Pause and UnPause pass
 * straight through to the pool.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.Sounds.Channels
{
    [DefineCategory("cooltime", Pattern = "^cooltime_")]
    public class AudioChannel : BaseBehaviour, IPausable, IMutable
    {
        [SerializeField]
        private AudioClip clip;
        [SerializeField]
        private SpawnableSoundEffectPool pool;
        [SerializeField]
        private float cooltime_interval = 0.5f;
        /// <summary>
        /// Starts far in the past, so the first PlayAt always clears the cooldown.
        /// </summary>
        private float cooltime_prevPlayTime = -999.0f;

        public AudioChannel()
        {
        }

        #region AudioClip
        public AudioClip Clip
        {
            get
            {
                return this.clip;
            }
            set
            {
                this.clip = value;
            }
        }
        #endregion

        private void Awake()
        {
            // Overwrites any pool assigned in the inspector with the component on this same
            // GameObject.
            this.pool = this.gameObject.MustGetComponent<SpawnableSoundEffectPool>();
        }

        public ISpawnableSoundEffect PlayAt(Vector3 worldPos)
        {
            if (!this.pool.Available)
            {
                return DummySpawnableSoundEffect.Instance;
            }

            var available = false;
            var now = Time.time;
            // The comparison is strictly greater. With a 0.5 interval and a last play at 10.0, a
            // call at 10.4 fails (10.4 > 10.5 is false) and returns the dummy, while a call at
            // 10.6 plays and moves the mark to 10.6.
            if (now > this.cooltime_prevPlayTime + this.cooltime_interval)
            {
                available = true;
            }
            if (available)
            {
                // The mark only moves on an actual play, so rejected calls do not extend the
                // cooldown.
                this.cooltime_prevPlayTime = now;
                return this.pool.PlayAt(this.clip, worldPos);
            }
            else
            {
                return DummySpawnableSoundEffect.Instance;
            }
        }

        internal void Push(SpawnableSoundEffect se)
        {
            this.pool.Push(se);
        }

        public bool Available
        {
            // Unlike PlayAt, this also requires a clip but ignores the cooldown. A channel can
            // therefore report available and still return the dummy.
            get
            {
                if (this.clip == null)
                {
                    return false;
                }
                if (!this.pool.Available)
                {
                    return false;
                }
                return true;
            }
        }
        #region IMutable
        public bool Mute
        {
            set
            {
                this.pool.Mute = value;
            }
        }
        #endregion
        #region IPausable
        public void Pause()
        {
            this.pool.Pause();
        }

        public void UnPause()
        {
            this.pool.UnPause();
        }
        #endregion
    }
}
