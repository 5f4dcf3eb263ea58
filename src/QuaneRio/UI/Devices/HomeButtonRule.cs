/*
 * Opens the menu through the current IDeviceButtonService when either the Menu key or F10 goes
 * down. The constructor reads both codes once to build a MultipleKeyButton, and Tick has to run
 * every frame to catch the press.
 */
using UnityEngine;

namespace Assets.QuaneRio.UI.Devices
{
class HomeButtonRule : IButtonRule
{
    [SerializeField]
    private KeyCode homeButtonCode = KeyCode.Menu;

    [SerializeField]
    private KeyCode devKeyCode = KeyCode.F10;

    MultipleKeyButton button;

    public HomeButtonRule()
    {
        button = new MultipleKeyButton(new IDeviceButton[]{
                new KeycodeButton(homeButtonCode),
                new KeycodeButton(devKeyCode)
            });
    }

    public void Tick()
    {
        if (button == null)
        {
            return;
        }

        if (button.IsDown())
        {
            var dmgr = DeviceButtonServiceLocator.GetService() as IDeviceButtonService;
            dmgr.OnMenu();
        }
    }
}
}
