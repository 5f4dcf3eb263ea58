using System;

namespace Assets.QuaneRio.Storages
{
    /// <summary>
    /// A saved database file exists but cannot be read back as its model.
    /// </summary>
    public class BrokenDatabaseException : Exception
    {
        public BrokenDatabaseException(string message)
            : base(message)
        {
        }
    }
}
