/*
 * Declares read-write access to a volume, its raw value, and an on/off flag.
 */
using UnityEngine;



namespace Assets.Game.Options
{
    interface IVolumeAccessor
    {
        int Volume { get; set; }
        int RawVolume { get; set; }
        bool ActiveFlag { get; set; }
    }
}
