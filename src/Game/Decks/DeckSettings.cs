using System;
using Assets.Game.Core;

namespace Assets.Game.Decks
{
    /// <summary>
    /// Called with (diff, previous, current) whenever a deck's resource changes.
    /// </summary>
    public delegate void ResourceChangeHandler(float diff, float prev, float curr);

    /// <summary>
    /// Called with the new flag when a deck's manual upgrade is switched on or off.
    /// </summary>
    public delegate void ManualUpgradableChangeHandler(bool upgradable);

    /// <summary>
    /// How a deck's resource accumulator starts: the level table, the starting and maximum level,
    /// the starting amount (negative uses the level's Initial) and the recovery ratio.
    /// </summary>
    [Serializable]
    public class BaseDeckSettings
    {
        public int level = 1;
        public int maxLevel = 1;
        [NonSerialized]
        public ResourceLevels levelTable;
        public int initialValue = SimpleResourceAccumulator.UseDefaultInitialValue;
        public float recoveryRatio = 1f;
    }

    /// <summary>
    /// Settings of the troop deck, whose resource is food.
    /// </summary>
    [Serializable]
    public class TroopDeckSettings : BaseDeckSettings
    {
    }

    /// <summary>
    /// Settings of the spell deck, whose resource is mana.
    /// </summary>
    [Serializable]
    public class SpellDeckSettings : BaseDeckSettings
    {
    }
}
