using System.Collections.Generic;

namespace Assets.QuaneRio.DataSheets
{
    /// <summary>
    /// Sheet rows keyed by the key the converter gives each row. Load reads every row from the
    /// loader; a key that repeats keeps the later row.
    /// </summary>
    public class EntryTable<K, V>
    {
        readonly IAssetLoader<V> loader;
        readonly IKeyConverter<K, V> keyConverter;
        readonly Dictionary<K, V> table = new Dictionary<K, V>();
        readonly List<K> keyOrder = new List<K>();

        public EntryTable(IAssetLoader<V> loader, IKeyConverter<K, V> keyConverter)
        {
            this.loader = loader;
            this.keyConverter = keyConverter;
        }

        public static IAssetLoader<V> CreateContainerAssetLoader(GSheetData<V> data)
        {
            return new ContainerAssetLoader<V>(data);
        }

        /// <summary>
        /// Replaces the content with the loader's rows, then calls OnLoad.
        /// </summary>
        public void Load()
        {
            table.Clear();
            keyOrder.Clear();

            foreach (var entry in loader.LoadRows())
            {
                var key = keyConverter.Convert(entry);
                if (!table.ContainsKey(key))
                {
                    keyOrder.Add(key);
                }
                table[key] = entry;
            }

            OnLoad();
        }

        public virtual void OnLoad()
        {
        }

        public int Count { get { return table.Count; } }

        public bool ContainsKey(K key)
        {
            return table.ContainsKey(key);
        }

        /// <summary>
        /// The row for key, or default(V) (null) when there is none.
        /// </summary>
        public V Find(K key)
        {
            V val;
            if (table.TryGetValue(key, out val))
            {
                return val;
            }
            return default(V);
        }

        public bool TryGetValue(K key, out V val)
        {
            return table.TryGetValue(key, out val);
        }

        /// <summary>
        /// Throws KeyNotFoundException when key has no row.
        /// </summary>
        public V this[K key]
        {
            get
            {
                V val;
                if (table.TryGetValue(key, out val))
                {
                    return val;
                }
                throw new KeyNotFoundException("not exist key : " + key);
            }
        }

        /// <summary>
        /// Keys in sheet order (first appearance).
        /// </summary>
        public IEnumerable<K> Keys { get { return keyOrder; } }

        /// <summary>
        /// Rows in sheet order of their keys.
        /// </summary>
        public IEnumerable<V> Values
        {
            get
            {
                foreach (var key in keyOrder)
                {
                    yield return table[key];
                }
            }
        }

        public IEnumerable<KeyValuePair<K, V>> Items
        {
            get
            {
                foreach (var key in keyOrder)
                {
                    yield return new KeyValuePair<K, V>(key, table[key]);
                }
            }
        }
    }
}
