namespace Assets.QuaneRio.Heartbeat
{
    /// <summary>
    /// A clock that drives the SecondTimers created through it on every fixed tick.
    /// </summary>
    public interface IClock
    {
        int CurrentMillisecond { get; }

        void FixedTick(float dt);

        /// <summary>
        /// Creates a timer driven by this clock. The flag is the new timer's running state
        /// (Clock names it running): true starts it at once.
        /// </summary>
        void CreateTimer(out SecondTimer timer, bool isThreadSafe);

        bool RemoveTimer(SecondTimer timer);

        int TimerCount { get; }
    }
}
