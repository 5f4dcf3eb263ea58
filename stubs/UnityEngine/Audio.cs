// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip. No sound is played: an AudioSource with a clip counts
// as playing from Play() until Stop() (or until the clip's length has passed, unless it loops); Pause holds it.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [field: SerializeField] public float length { get; private set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool mute { get; set; }

        private bool m_Playing, m_Paused;
        private float m_StartTime;

        public bool isPlaying =>
            m_Playing && !m_Paused && clip != null && (loop || clip.length <= 0f || Time.unscaledTime - m_StartTime < clip.length);

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop() { m_Playing = false; m_Paused = false; }

        public void Pause()
        {
            if (m_Playing && !m_Paused) { m_Paused = true; m_StartTime -= Time.unscaledTime; }
        }

        public void UnPause()
        {
            if (m_Paused) { m_Paused = false; m_StartTime += Time.unscaledTime; }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}
