using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Effects
{
    /// <summary>
    /// Scene singleton that fires the victory salute: the particle systems below it (the
    /// fireworks) and its audio source, if any.
    /// </summary>
    public class SaluteLauncher : BaseBehaviour
    {
        public static SaluteLauncher Instance { get; private set; }

        CombinedParticleSystem particles;
        AudioSource audioSource;

        void Awake()
        {
            Instance = this;
            particles = CombinedParticleSystem.FromGameObject(gameObject);
            audioSource = GetComponent<AudioSource>();
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        [Show]
        public void Play()
        {
            if (particles != null)
            {
                particles.Play();
            }

            if (audioSource != null)
            {
                audioSource.Play();
            }
        }
    }
}
