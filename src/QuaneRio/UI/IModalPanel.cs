namespace Assets.QuaneRio.UI
{
    /// <summary>
    /// A panel on UIManager's modal stack; only the top one is entered and interactable.
    /// </summary>
    public interface IModalPanel : IBasePanel
    {
        void OnEnter();
        void OnExit();
    }
}
