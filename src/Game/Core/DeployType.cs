namespace Assets.Game.Core
{
    /// <summary>
    /// How a spell is cast (the spell sheet's sDeployType column): dragged to a point, cast at
    /// once on a click, or cast automatically.
    /// </summary>
    public enum DeployType
    {
        None = 0,
        Deploy,
        Immediate,
        Passive,
    }
}
