namespace Assets.QuaneRio.UI.Devices
{
    /// <summary>
    /// A rule DevicePredefinedButton ticks every frame to watch a button and act on it.
    /// </summary>
    public interface IButtonRule
    {
        void Tick();
    }
}
