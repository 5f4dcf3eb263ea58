namespace Assets.Game.Core
{
    /// <summary>
    /// How a troop enters the field (the troop sheet's sDeploy column). TroopEntryWrapper keeps a
    /// name table that must list every value, so adding one means adding it there too.
    /// </summary>
    public enum TroopDeployType
    {
        None = 0,
        Drop,
        FlowOut,
        Special,
    }
}
