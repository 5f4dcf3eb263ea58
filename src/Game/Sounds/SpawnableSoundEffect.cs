using System.Collections;
using UnityEngine;

namespace Assets.Game.Sounds
{
    /// <summary>
    /// One pooled audio source. Play takes it out of its pool; once the clip ends (a looping clip
    /// only when stopped) it goes back to the pool that played it.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SpawnableSoundEffect : MonoBehaviour, ISpawnableSoundEffect
    {
        AudioSource audioSource;
        SpawnableSoundEffectPool pool;
        Coroutine waitCoroutine;

        AudioSource Source
        {
            get
            {
                if (audioSource == null)
                {
                    audioSource = GetComponent<AudioSource>();
                }
                return audioSource;
            }
        }

        public bool Play(AudioClip clip, SpawnableSoundEffectPool pool)
        {
            this.pool = pool;

            var src = Source;
            src.clip = clip;
            src.Play();

            if (!src.loop)
            {
                waitCoroutine = StartCoroutine(BeginWaitUntilFinished(clip.length));
            }
            return true;
        }

        /// <summary>
        /// Scaled time, so a paused game keeps the sound out of the pool until it resumes.
        /// </summary>
        IEnumerator BeginWaitUntilFinished(float length)
        {
            yield return new WaitForSeconds(length);
            waitCoroutine = null;
            ReturnToPool();
        }

        public void Stop()
        {
            if (waitCoroutine != null)
            {
                StopCoroutine(waitCoroutine);
                waitCoroutine = null;
            }

            Source.Stop();
            ReturnToPool();
        }

        public void SetWorldPosition(Vector3 pos)
        {
            transform.position = pos;
        }

        /// <summary>
        /// Goes back once per play; a second Stop finds no pool and does nothing.
        /// </summary>
        void ReturnToPool()
        {
            var p = this.pool;
            this.pool = null;
            if (p != null)
            {
                p.Push(this);
            }
        }
    }
}
