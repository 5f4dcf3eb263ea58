/*
 * Scales one AudioSource's volume by the music volume option, treating the volume set on the
 * source in the editor as the 100% level. Awake captures that level before Start subscribes and
 * applies the current option, and OnDestroy unsubscribes.
 */
using Assets.Game.Options;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Sounds
{
    [RequireComponent(typeof(AudioSource))]
    class OptionMusicVolumeListener : BaseBehaviour
    {
        AudioSource source;

        [ShowOnlyAttribute, SerializeField]
        float maxValue;

        void Awake()
        {
            this.source = GetComponent<AudioSource>();
            this.maxValue = source.volume;
        }

        void Start()
        {
            var optDb = OptionDatabase.Instance;
            var optModel = optDb.Model;
            if(optModel != null)
            {
                optModel.OnVolumeMusicChanged += OnVolumeChanged;
                OnVolumeChanged(optModel.VolumeBgm);
            }
        }

        void OnDestroy()
        {
            var optDb = OptionDatabase.Instance;
            var optModel = optDb.Model;
            if(optModel != null)
            {
                optModel.OnVolumeMusicChanged -= OnVolumeChanged;
            }
        }

        /// <summary>
        /// With maxValue 0.8 and an option value of 50, the volume becomes 0.4.
        /// </summary>
        void OnVolumeChanged(int val)
        {
            var ratio = val / 100.0f;
            var newVolume = ratio * this.maxValue;
            this.source.volume = newVolume;
        }
    }
}
