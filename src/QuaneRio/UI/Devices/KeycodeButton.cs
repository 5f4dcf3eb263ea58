/*
 * Reads one KeyCode through Unity's Input: down this frame, held, or up this frame.
 */
using UnityEngine;

namespace Assets.QuaneRio.UI.Devices
{
class KeycodeButton : IDeviceButton
{
    KeyCode keycode;

    public KeycodeButton(KeyCode keycode)
    {
        this.keycode = keycode;
    }

    public bool IsDown()
    {
        return Input.GetKeyDown(keycode);
    }

    public bool IsHold()
    {
        return Input.GetKey(keycode);
    }

    public bool IsUp()
    {
        return Input.GetKeyUp(keycode);
    }
}
}
