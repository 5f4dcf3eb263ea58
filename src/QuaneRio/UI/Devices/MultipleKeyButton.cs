/*
 * Combines several buttons: down or held when any one of them is, but up only when every button
 * reports up in the same frame. Releasing just one of two keys therefore returns false. An empty
 * array gives true for IsUp and false for the other two.
 */
using UnityEngine;

namespace Assets.QuaneRio.UI.Devices
{
class MultipleKeyButton : IDeviceButton
{
    IDeviceButton[] buttons;

    public MultipleKeyButton(IDeviceButton[] buttons)
    {
        // Copies the array so that later changes to the caller's array do not affect this button.
        this.buttons = (IDeviceButton[])buttons.Clone();
    }

    public bool IsDown()
    {
        foreach (var button in buttons)
        {
            if (button.IsDown())
            {
                return true;
            }
        }

        return false;
    }

    public bool IsUp()
    {
        int count = 0;
        foreach (var button in buttons)
        {
            if (button.IsUp())
            {
                count++;
            }
        }

        return count == buttons.Length;
    }

    public bool IsHold()
    {
        foreach (var button in buttons)
        {
            if (button.IsHold())
            {
                return true;
            }
        }

        return false;
    }
}
}
