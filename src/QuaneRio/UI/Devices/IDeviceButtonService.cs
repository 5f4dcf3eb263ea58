namespace Assets.QuaneRio.UI.Devices
{
    /// <summary>
    /// How the platform answers the system buttons (menu, long back, back with no history left).
    /// </summary>
    public interface IDeviceButtonService
    {
        DeviceButtonPolicyType PolicyType { get; }
        void OnBackLongPress();
        void OnMenu();
        void OnNoMoreHistoryLeft();
    }

    public enum DeviceButtonPolicyType
    {
        Null,
        GearVR,
        Daydream,
    }
}
