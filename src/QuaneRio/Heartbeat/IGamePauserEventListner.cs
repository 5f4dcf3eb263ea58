namespace Assets.QuaneRio.Heartbeat
{
    /// <summary>
    /// Something that follows a GamePauser: it subscribes these to the pauser's OnPause and
    /// OnResume events.
    /// </summary>
    public interface IGamePauserEventListner
    {
        void OnPauseCallback();
        void OnResumeCallback();
    }
}
