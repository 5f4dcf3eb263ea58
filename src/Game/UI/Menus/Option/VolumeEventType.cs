/*
 * Enumerates volume event kinds: toggle, modify and touch.
 */
using UnityEngine;


namespace Assets.Game.UI.Menus.Option
{
    public enum VolumeEventType
    {
        Toggle,
        Modify,
        Touch,
    }

}
