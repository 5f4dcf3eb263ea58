namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// Progress of a knockback in State_TroopDie: none, begun by a hit message, ticking, finished.
    /// </summary>
    public enum KnockbackPhaseType
    {
        None,
        Begin,
        Tick,
        Finish,
    }
}
