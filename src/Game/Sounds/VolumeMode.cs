/*
 * Enumerates volume settings, with sound effects as 0 and background music as 1.
 */
using Assets.Game.Options;
using Assets.Game.UI.Menus.Option;

using UnityEngine;

namespace Assets.Game.Sounds
{
    public enum VolumeMode
    {
        SoundEffect=0,
        BGM=1,
    }

}
