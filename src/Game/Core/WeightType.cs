namespace Assets.Game.Core
{
    /// <summary>
    /// The troop sheet's sWeight column. Light is the default for rows that leave it empty.
    /// </summary>
    public enum WeightType
    {
        Light = 0,
        Heavy,
    }
}
