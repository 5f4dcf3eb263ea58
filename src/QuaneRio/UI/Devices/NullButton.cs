/*
 * Button that never fires; the shared Null instance fills slots where no device is selected.
 */
using UnityEngine;

namespace Assets.QuaneRio.UI.Devices
{
class NullButton : IDeviceButton
{
    public static readonly NullButton Null = new NullButton();

    public NullButton()
    {
    }

    public bool IsDown()
    {
        return false;
    }

    public bool IsHold()
    {
        return false;
    }

    public bool IsUp()
    {
        return false;
    }
}
}
