using System.Collections.Generic;
using UnityEngine;

namespace Assets.QuaneRio.DataSheets
{
    /// <summary>
    /// Reads the rows of a sheet asset. A missing asset is logged and gives no rows.
    /// </summary>
    public class ContainerAssetLoader<T> : IAssetLoader<T>
    {
        readonly GSheetData<T> container;

        public ContainerAssetLoader(GSheetData<T> container)
        {
            this.container = container;
        }

        public IList<T> LoadRows()
        {
            if (container == null || container.rows == null)
            {
                Debug.LogWarning(string.Format("sheet asset of {0} is not set", typeof(T).Name));
                return new List<T>();
            }
            return container.rows;
        }
    }
}
