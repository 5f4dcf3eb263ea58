namespace Assets.QuaneRio.Storages
{
    /// <summary>
    /// A database stored in one file, as DatabaseManager keeps them.
    /// </summary>
    public interface IDatabase
    {
        void Save();
        void Load();
        bool Reset();
        bool DestroyDB();
        string ShortTypeName { get; }
        string FileName { get; }
        bool ShowLog { get; set; }
    }
}
