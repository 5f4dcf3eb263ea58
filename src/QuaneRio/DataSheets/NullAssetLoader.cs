using System.Collections.Generic;

namespace Assets.QuaneRio.DataSheets
{
    /// <summary>
    /// A loader with no rows, for tables built without a sheet.
    /// </summary>
    public class NullAssetLoader<T> : IAssetLoader<T>
    {
        public IList<T> LoadRows()
        {
            return new List<T>();
        }
    }
}
