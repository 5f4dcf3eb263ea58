/*
 * Replaces the clip on the AudioSource of the sibling SimpleEffect's Effect object and starts it.
 * It tries in Awake and again in Start, in case Effect is not yet set at Awake.
 */
using UnityEngine;

/*
 * 이펙트 끝나고 효과음 출력요청에 대해 사용
 */
namespace Assets.Game.Effects
{
	public class AudioClipOverrider : MonoBehaviour
	{
		public AudioClip clip;
		SimpleEffect effect;
		AudioSource audioSource;

		void Awake()
		{
			this.effect = GetComponent<SimpleEffect>();

			if (this.clip != null)
			{
				ReplaceAudioClipAndPlay();
			}
		}

		void Start()
		{
			if (this.clip != null)
			{
				ReplaceAudioClipAndPlay();
			}
		}

		void ReplaceAudioClipAndPlay()
		{
			if (this.effect.Effect == null)
				return;

			if (this.audioSource == null)
				this.audioSource = this.effect.Effect.GetComponent<AudioSource>();

			if (this.audioSource == null)
				return;

			// Skipping when the clip is already set keeps the second call from restarting the
			// sound.
			if (this.audioSource.clip == this.clip)
				return;

			this.audioSource.clip = this.clip;
			this.audioSource.Play();
		}
	}
}
