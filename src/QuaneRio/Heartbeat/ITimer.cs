namespace Assets.QuaneRio.Heartbeat
{
    /// <summary>
    /// A timer adding up the durations it is ticked with, while running.
    /// </summary>
    public interface ITimer<T>
    {
        T Elapsed { get; }
        bool Running { get; }
        T LastTick { get; }
        void Resume();
        void Pause();
        bool HasClock();
        void Reset();
        void Reset(bool running);
        void TickCommon(T duration);
        void Tick(T duration);
    }

    /// <summary>
    /// The arithmetic a timer of element type T needs: zeroing and adding a duration.
    /// </summary>
    public interface ITimerValueModifier<T>
    {
        void ResetValue(ref T current);
        void TickValue(T duration, ref T current);
    }
}
