namespace Assets.Game.Core
{
    /// <summary>
    /// Scales a level-1 stat to a given level.
    /// </summary>
    public interface ILevelCalculator
    {
        /// <summary>
        /// The stat at level, given its level-1 value baseval.
        /// </summary>
        int CalcStatus(int level, int baseval);

        /// <summary>
        /// The multiplier applied at level.
        /// </summary>
        float GetRatio(int level);
    }
}
