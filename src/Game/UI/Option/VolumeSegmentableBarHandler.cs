/*
 * Turns a volume bar's callbacks into OptionMenuView volume events for the configured mode. A
 * touch-down becomes a Touch event carrying the touched transform. A value change becomes a Modify
 * event carrying the current raw value, and the previous value is ignored.
 */
using Assets.Game.UI.Menus.Option;
using Assets.Game.Sounds;

namespace Assets.Game.UI.Option
{
    class VolumeSegmentableBarHandler : UnityEngine.MonoBehaviour, ISegmentableBarHandler
    {
        [UnityEngine.SerializeField]
        OptionMenuView view;
        [UnityEngine.SerializeField]
        VolumeMode mode = VolumeMode.BGM;

        public void OnTouchDown(UnityEngine.Transform tr)
        {
            var evt = new VolumeEvent { evt = VolumeEventType.Touch, mode = mode, transform = tr };
            view.DispatchVolumeEvent(evt);
        }

        public void OnValueChanged(int curr, int prev)
        {
            var evt = new VolumeEvent { evt = VolumeEventType.Modify, mode = mode, rawVolume = curr };
            view.DispatchVolumeEvent(evt);
        }
    }
}
