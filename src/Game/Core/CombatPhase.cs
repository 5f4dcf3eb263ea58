namespace Assets.Game.Core
{
    /// <summary>
    /// The state of a combat: waiting to start, running, or finished with a winner or a draw.
    /// </summary>
    public enum CombatPhase
    {
        Ready = 0,
        Running,
        AlphaWin,
        BravoWin,
        Draw,
    }
}
