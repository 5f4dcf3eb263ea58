namespace Assets.Game.Core
{
    /// <summary>
    /// The side an entity fights for. None, Alpha and Bravo are 0, 1 and 2: EntityContainerTable
    /// indexes its per-team arrays with these values. Empty is the same value as None: an entity
    /// with no side yet (Entity.Clear sets None; Actor waits for Team != Empty before thinking).
    /// </summary>
    public enum Team
    {
        None = 0,
        Alpha = 1,
        Bravo = 2,
        Empty = None,
    }
}
