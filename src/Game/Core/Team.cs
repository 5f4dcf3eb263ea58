namespace Assets.Game.Core
{
    /// <summary>
    /// The side an entity fights for. None, Alpha and Bravo are 0, 1 and 2: EntityContainerTable
    /// indexes its per-team arrays with these values. Empty marks a slot that belongs to no side.
    /// </summary>
    public enum Team
    {
        None = 0,
        Alpha = 1,
        Bravo = 2,
        Empty = 3,
    }
}
