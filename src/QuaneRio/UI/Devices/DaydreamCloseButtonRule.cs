using UnityEngine;
using Assets.QuaneRio.Utils;

namespace Assets.QuaneRio.UI.Devices
{
/// <summary>
/// Quits the app on the Daydream back button. It does nothing in the editor or on other platforms.
/// </summary>
class DaydreamCloseButtonRule : IButtonRule
{
    public void Tick()
    {
        if (Application.isEditor)
        {
            return;
        }

        var platform = PlatformConfig.Instance.Platform;
        if (platform != PlatformType.Daydream)
        {
            return;
        }

        // The viewer can be absent, so its state must not be read until it exists.
        if (GvrViewer.Instance == null)
        {
            return;
        }

        // To retrieve the newest back button button status.
        GvrViewer.Instance.UpdateState();

        if (GvrViewer.Instance.BackButtonPressed)
        {
            Quit();
        }
    }

    void Quit()
    {
        // quit application if daydream back button pressed
        Debug.Log("quit application");
        Application.Quit();
    }
}
}
