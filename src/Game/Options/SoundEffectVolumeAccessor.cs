/*
 * Exposes the sound-effect fields of one OptionModel through IVolumeAccessor. Each property reads
 * and writes the matching Effect field of that model, keeps no state of its own, and mirrors the
 * background-music accessor.
 */
using Assets.Game.Options;
using UnityEngine;

namespace Assets.Game.Options
{
    public class SoundEffectVolumeAccessor : IVolumeAccessor
    {
        private OptionModel m;
        public SoundEffectVolumeAccessor(OptionModel m)
        {
            this.m = m;
        }

        public bool ActiveFlag
        {
            get
            {
                return m.ActiveVolumeEffect;
            }
            set
            {
                m.ActiveVolumeEffect = value;
            }
        }

        /// <summary>
        /// RawVolume and Volume are forwarded to two separate model fields, with no conversion
        /// here.
        /// </summary>
        public int RawVolume
        {
            get
            {
                return m.RawVolumeEffect;
            }
            set
            {
                m.RawVolumeEffect = value;
            }
        }

        public int Volume
        {
            get
            {
                return m.VolumeEffect;
            }
            set
            {
                m.VolumeEffect = value;
            }
        }
    }
}
