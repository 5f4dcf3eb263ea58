namespace Assets.Game.Effects
{
    /// <summary>
    /// The detail level of a model that has a high and a low polygon version.
    /// </summary>
    public enum MeshLevelType
    {
        High = 0,
        Low,
    }
}
