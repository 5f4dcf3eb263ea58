/*
 * Wraps one System.Random chosen at construction from Settings. All three methods draw from that
 * same instance, so mixing calls in any order still advances one shared sequence.
 */
using System;

namespace Assets.QuaneRio.Service
{
    /// <summary>
    /// IRandomGenerator on System.Random. With useSeed the sequence repeats for the same seed.
    /// </summary>
    public class SystemRandomGenerator : IRandomGenerator
    {
        [Serializable]
        public class Settings
        {
            public int seed;
            public bool useSeed;
        }

        private readonly Random random;

        public SystemRandomGenerator(Settings settings)
        {
            // settings is dereferenced here, so a null Settings throws NullReferenceException.
            if (settings.useSeed)
            {
                random = new Random(settings.seed);
            }
            else
            {
                random = new Random();
            }
        }

        public int Next(int max)
        {
            return random.Next(max);
        }

        public T Next<T>(T[] items)
        {
            // An empty array throws IndexOutOfRangeException: Next(0) returns 0, and items[0] does
            // not exist.
            return items[random.Next(items.Length)];
        }

        public float NextFloat(float min, float max)
        {
            // Scales [0,1) onto the range; for min 2, max 6 and a draw of 0.5 it gives 2 + 0.5 * 4
            // = 4.
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
