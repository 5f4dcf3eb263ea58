namespace Assets.Game.Players
{
    using Assets.QuaneRio.Storages;

    /// <summary>
    /// The player's saved progress (PlayerPersistentModel.xml). It registers itself under "Player"
    /// when the type is first touched.
    /// </summary>
    public class PlayerPersistentDatabase : AbstractDatabase<PlayerPersistentModel>
    {
        public static PlayerPersistentDatabase Instance;

        public const string Key = "Player";

        static bool Initialize()
        {
            Instance = new PlayerPersistentDatabase();
            DatabaseManager.Instance.Register(Key, Instance);
            return true;
        }

        /// <summary>
        /// The static initializer creates the instance and performs registration once per app
        /// domain.
        /// </summary>
        static readonly bool initialized = Initialize();
    }
}
