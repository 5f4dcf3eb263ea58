/*
 * Scales one AudioSource by the sound effect volume option, using the source's editor volume as
 * the maximum. Start applies VolumeEffect and then follows its changes; OnDestroy unsubscribes.
 */
using Assets.Game.Options;
using UnityEngine;

namespace Assets.Game.Sounds
{
    [RequireComponent(typeof(AudioSource))]
    class OptionVolumeListener : MonoBehaviour
    {
        AudioSource source;

        [ShowOnlyAttribute, SerializeField]
        float maxValue;

        /// <summary>
        /// Runs before Start, so maxValue is read before any option scaling changes the volume.
        /// </summary>
        void Awake()
        {
            this.source = GetComponent<AudioSource>();
            this.maxValue = source.volume;
        }

        void Start()
        {
            var model = OptionDatabase.Instance.Model;
            if(model != null)
            {
                model.OnVolumeSoundEffectChanged += OnVolumeChanged;
                OnVolumeChanged(model.VolumeEffect);
            }
        }

        void OnDestroy()
        {
            var model = OptionDatabase.Instance.Model;
            if(model != null)
            {
                model.OnVolumeSoundEffectChanged -= OnVolumeChanged;
            }
        }

        void OnVolumeChanged(int val)
        {
            var ratio = val / 100.0f;
            this.source.volume = ratio * this.maxValue;
        }
    }
}
