namespace Assets.Game.Decks
{
    using Game.Core;

    /// <summary>
    /// A card in a deck's hand: what it deploys, at which level, and what it costs.
    /// </summary>
    public interface IEntityCard
    {
        EntityType EntType { get; }
        int Level { get; }
        int Cost { get; }
        int Cooltime { get; }
        EntityCategory Category { get; }

        float GetNormalizedReady(float res);
    }
}
