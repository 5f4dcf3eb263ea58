namespace Assets.QuaneRio.UI.Devices
{
    /// <summary>
    /// A button polled each frame: down and up are true on the frame the state changes, hold
    /// while it stays pressed.
    /// </summary>
    public interface IDeviceButton
    {
        bool IsDown();
        bool IsHold();
        bool IsUp();
    }
}
