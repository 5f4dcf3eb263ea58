using System.Collections;
using System.Collections.Generic;

namespace Assets.QuaneRio.DataSheets
{
    /// <summary>
    /// Sheet rows in sheet order, read by index. Load reads every row from the loader, then calls
    /// OnLoad.
    /// </summary>
    public class EntryList<T> : IEnumerable<T>
    {
        readonly IAssetLoader<T> loader;
        readonly List<T> list = new List<T>();

        public EntryList(IAssetLoader<T> loader)
        {
            this.loader = loader;
        }

        public static IAssetLoader<T> CreateContainerAssetLoader(GSheetData<T> data)
        {
            return new ContainerAssetLoader<T>(data);
        }

        public void Load()
        {
            list.Clear();
            list.AddRange(loader.LoadRows());
            OnLoad();
        }

        public virtual void OnLoad()
        {
        }

        public int Count { get { return list.Count; } }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside [0, Count).
        /// </summary>
        public T this[int index]
        {
            get { return list[index]; }
        }

        /// <summary>
        /// A copy of the rows.
        /// </summary>
        public T[] GetArray()
        {
            return list.ToArray();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
