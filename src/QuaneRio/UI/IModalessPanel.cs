namespace Assets.QuaneRio.UI
{
    /// <summary>
    /// A panel in UIManager's priority list; higher priorities see the back button first.
    /// </summary>
    public interface IModalessPanel : IBasePanel
    {
    }
}
