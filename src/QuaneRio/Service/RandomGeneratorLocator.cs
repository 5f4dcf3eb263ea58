namespace Assets.QuaneRio.Service
{
    /// <summary>
    /// Holds the shared random generator. Until one is provided (and after Provide(null)) an
    /// unseeded SystemRandomGenerator serves.
    /// </summary>
    public static class RandomGeneratorLocator
    {
        private static IRandomGenerator service = CreateDefault();

        private static IRandomGenerator CreateDefault()
        {
            return new SystemRandomGenerator(new SystemRandomGenerator.Settings());
        }

        public static IRandomGenerator GetService()
        {
            return service;
        }

        public static void Provide(IRandomGenerator s)
        {
            service = s ?? CreateDefault();
        }
    }
}
