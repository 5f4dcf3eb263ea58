/*
 * Stores keys and values in two lists that share indices, so a key's value sits at the same
 * position. Every read and write goes through IndexOf, which walks the keys with the comparer, so
 * lookups slow down linearly with size. Enumeration yields pairs in insertion order. Only Clear
 * removes entries; there is no single-key removal.
 */
using System.Collections;
using System.Collections.Generic;

namespace Assets.QuaneRio
{
    /// <summary>
    /// A small map kept as parallel lists and searched linearly, in insertion order. Reading a key
    /// that was never set gives default(V) instead of throwing.
    /// </summary>
    public class TinyDictionary<K, V> : IEnumerable<KeyValuePair<K, V>>
    {
        private readonly List<K> keys = new List<K>();
        private readonly List<V> values = new List<V>();
        private readonly IEqualityComparer<K> comparer;

        public TinyDictionary()
            : this(EqualityComparer<K>.Default)
        {
        }

        public TinyDictionary(IEqualityComparer<K> comparer)
        {
            // A null comparer falls back to the default equality for K.
            this.comparer = comparer ?? EqualityComparer<K>.Default;
        }

        private int IndexOf(K key)
        {
            for (int i = 0; i < keys.Count; ++i)
            {
                if (comparer.Equals(keys[i], key))
                {
                    return i;
                }
            }
            // A result of -1 means absent; both indexer branches test for it.
            return -1;
        }

        /// <summary>
        /// Adding a key already present replaces its value.
        /// </summary>
        public void Add(K key, V value)
        {
            this[key] = value;
        }

        public V this[K key]
        {
            get
            {
                int i = IndexOf(key);
                // A value stored as default(V) reads back the same as a missing key.
                return i < 0 ? default(V) : values[i];
            }
            set
            {
                int i = IndexOf(key);
                // A new key is appended to both lists together, keeping their indices aligned; an
                // existing key keeps its position.
                if (i < 0)
                {
                    keys.Add(key);
                    values.Add(value);
                }
                else
                {
                    values[i] = value;
                }
            }
        }

        public IEnumerable<K> Keys
        {
            // Returns the live list, so later additions show through.
            get { return keys; }
        }

        public IEnumerable<V> Values
        {
            get { return values; }
        }

        public void Clear()
        {
            keys.Clear();
            values.Clear();
        }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            // The loop rereads keys.Count on each pass, so keys added during enumeration are also
            // yielded.
            for (int i = 0; i < keys.Count; ++i)
            {
                yield return new KeyValuePair<K, V>(keys[i], values[i]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
