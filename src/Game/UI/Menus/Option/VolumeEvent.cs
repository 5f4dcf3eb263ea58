/*
 * Carries one volume event: its kind, the volume mode, a transform, an enabled flag, and the raw
 * volume.
 */
using Assets.Game.Sounds;
using UnityEngine;


namespace Assets.Game.UI.Menus.Option
{
    public struct VolumeEvent
    {
        public VolumeEventType evt;
        public VolumeMode mode;
        public Transform transform;
        public bool enable;
        public int rawVolume;
    }
}
