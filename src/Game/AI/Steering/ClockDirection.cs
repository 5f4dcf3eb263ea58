namespace Assets.Game.AI.Steering
{
    /// <summary>
    /// A turning direction; 0 is clockwise and 1 counter-clockwise.
    /// </summary>
    public enum ClockDirection
    {
        Clockwise = 0,
        CounterClockwise = 1,
    }
}
