namespace Assets.Game.Core
{
    /// <summary>
    /// The resources a player spends: Food deploys troops, Mana casts spells.
    /// </summary>
    public enum ResourceType
    {
        None = 0,
        Food,
        Mana,
    }
}
