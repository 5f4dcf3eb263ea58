using System.Collections.Generic;

namespace Assets.QuaneRio.DataSheets
{
    /// <summary>
    /// Supplies the rows a table or list loads.
    /// </summary>
    public interface IAssetLoader<T>
    {
        IList<T> LoadRows();
    }
}
