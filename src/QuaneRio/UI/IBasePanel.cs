namespace Assets.QuaneRio.UI
{
    /// <summary>
    /// A panel UIManager routes the back and pause buttons to. The On...Pressed methods return
    /// true when the panel consumed the press.
    /// </summary>
    public interface IBasePanel
    {
        bool Interactable { get; set; }
        bool OnBackButtonPressed();
        bool OnPauseButtonPressed();
        bool PauseReceivable { get; }
        void SetUIManager(UIManager mgr);
    }
}
