namespace Assets.QuaneRio.Heartbeat
{
    /// <summary>
    /// A timer counting seconds as float, ticked with the frame's delta time.
    /// </summary>
    [System.Serializable]
    public class SecondTimer : AbstractTimer<float>
    {
        public SecondTimer(IClock clock, bool running = false) : base(clock, running)
        {
            modifier = new FloatTimerValueModifier();
        }
    }
}
