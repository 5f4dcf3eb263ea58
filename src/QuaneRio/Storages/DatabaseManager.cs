using System.Collections.Generic;

namespace Assets.QuaneRio.Storages
{
    /// <summary>
    /// Keeps every database registered by key, so they can be saved together.
    /// </summary>
    public class DatabaseManager
    {
        public static readonly DatabaseManager Instance = new DatabaseManager();

        private readonly Dictionary<string, IDatabase> databases = new Dictionary<string, IDatabase>();
        private readonly List<string> order = new List<string>();

        /// <summary>
        /// Registering a key again replaces the database kept under it.
        /// </summary>
        public void Register(string key, IDatabase db)
        {
            if (!databases.ContainsKey(key))
            {
                order.Add(key);
            }
            databases[key] = db;
        }

        /// <summary>
        /// Saves every registered database, in registration order. Each saves only what changed.
        /// </summary>
        public void Save()
        {
            foreach (var key in order)
            {
                databases[key].Save();
            }
        }
    }
}
