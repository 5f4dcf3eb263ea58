namespace Assets.Game.Commands
{
    /// <summary>
    /// What a CombatCommand asks the world to do; CombatCommand.DispatchCommand switches on it.
    /// </summary>
    public enum CombatCommandType
    {
        PlaceTroop,
        CastSpell,
    }
}
