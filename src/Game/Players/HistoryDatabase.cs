/*
 * Creates the single history database and registers it under the key "History" from a static field
 * initializer, which runs when the runtime first initializes the class.
 */
namespace Assets.Game.Players
{
    using Assets.QuaneRio.Storages;

    public class HistoryDatabase : AbstractDatabase<HistoryModel>
    {
        public static HistoryDatabase Instance;

        public const string Key = "History";

        static bool Initialize()
        {
            Instance = new HistoryDatabase();
            DatabaseManager.Instance.Register(Key, Instance);
            return true;
        }

        static readonly bool initialized = Initialize();
    }
}
