namespace Assets.QuaneRio.Heartbeat
{
    public interface ITimerFactory<T>
    {
        /// <summary>
        /// Creates a timer, running at once when <paramref name="running"/> is set.
        /// </summary>
        void CreateTimer(out T timer, bool running);
    }
}
