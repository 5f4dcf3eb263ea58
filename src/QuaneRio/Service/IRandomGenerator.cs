namespace Assets.QuaneRio.Service
{
    public interface IRandomGenerator
    {
        /// <summary>
        /// An int in [0, max).
        /// </summary>
        int Next(int max);

        /// <summary>
        /// One element of the array, picked uniformly.
        /// </summary>
        T Next<T>(T[] items);

        /// <summary>
        /// A float in [min, max).
        /// </summary>
        float NextFloat(float min, float max);
    }
}
