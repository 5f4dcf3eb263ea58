using System.Collections;
using System.Collections.Generic;

namespace Assets.Game.Entities
{
    /// <summary>
    /// A list that may be changed while it is being enumerated: foreach walks a snapshot taken
    /// when the enumeration starts, so adding or removing entities from inside the loop (an
    /// entity dying during an update) does not break it. Index access reads the live list.
    /// </summary>
    public class SafeList<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        public SafeList(int capacity)
        {
            items = new List<T>(capacity);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        public bool Remove(T item)
        {
            return items.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // A fresh copy per enumeration keeps nested enumerations independent.
            return new List<T>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
