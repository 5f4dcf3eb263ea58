namespace Assets.Game.Decks
{
    /// <summary>
    /// A resource that fills over time and can be levelled up, raising its cap and rate.
    /// </summary>
    public interface IResourceAccumulator
    {
        int CurrentLevel { get; }
        int MaxLevel { get; }
        bool Upgradable { get; }
        int UpgradeCost { get; }

        int Available { get; }
        float Current { get; }
        int Max { get; }
        float TimeScale { get; set; }

        void LevelUp();
        void FixedTick(float dt);
        void GainResource(float res);
        void UseResource(int cost);
    }
}
