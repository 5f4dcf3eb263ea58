namespace Assets.QuaneRio.Heartbeat
{
    /// <summary>
    /// A timer counting whole milliseconds as int.
    /// </summary>
    [System.Serializable]
    public class MillisecondTimer : AbstractTimer<int>
    {
        public MillisecondTimer(IClock clock, bool running = false) : base(clock, running)
        {
            modifier = new IntegerTimerValueModifier();
        }
    }
}
