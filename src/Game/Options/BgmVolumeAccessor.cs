/*
 * Exposes the background-music fields of one OptionModel through IVolumeAccessor. Each property
 * reads and writes the matching Bgm field of that model and keeps no state of its own.
 */
using Assets.Game.Options;
using UnityEngine;

namespace Assets.Game.Options
{
    public class BgmVolumeAccessor : IVolumeAccessor
    {
        private OptionModel m;
        public BgmVolumeAccessor(OptionModel m)
        {
            this.m = m;
        }

        public bool ActiveFlag
        {
            get
            {
                return m.ActiveVolumeBgm;
            }
            set
            {
                m.ActiveVolumeBgm = value;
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
                return m.RawVolumeBgm;
            }
            set
            {
                m.RawVolumeBgm = value;
            }
        }

        public int Volume
        {
            get
            {
                return m.VolumeBgm;
            }
            set
            {
                m.VolumeBgm = value;
            }
        }
    }
}
