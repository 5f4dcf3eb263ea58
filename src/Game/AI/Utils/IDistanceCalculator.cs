using Assets.Game.Entities;

namespace Assets.Game.AI.Utils
{
    /// <summary>
    /// Measures how far one entity is from another, for choosing and range-checking targets.
    /// </summary>
    public interface IDistanceCalculator
    {
        /// <summary>
        /// A value that orders targets by distance from a (smaller is closer); not necessarily a
        /// distance itself.
        /// </summary>
        float GetRelativeValue(Entity a, Entity b);

        bool InRange(Entity a, Entity b, float limit);
    }
}
