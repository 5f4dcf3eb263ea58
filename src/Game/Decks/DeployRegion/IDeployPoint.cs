namespace Assets.Game.Decks.DeployRegion
{
    /// <summary>
    /// A deploy marker on the floor: one ring of the given radius, or several rings.
    /// </summary>
    public interface IDeployPoint
    {
        void UpdateRadius(float radius);
        void UpdateRadius(float[] radii);
    }
}
