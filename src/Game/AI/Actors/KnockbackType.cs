namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// Which force model a KnockbackCalculator uses.
    /// </summary>
    public enum KnockbackType
    {
        Simple,
        Meteor,
    }
}
