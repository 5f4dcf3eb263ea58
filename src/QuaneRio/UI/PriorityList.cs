using System.Collections.Generic;

namespace Assets.QuaneRio.UI
{
    /// <summary>
    /// A list kept in ascending priority order; among equal priorities the later one added comes
    /// after. The indexer walks from the lowest priority to the highest.
    /// </summary>
    public class PriorityList<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly List<int> priorities = new List<int>();

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// The highest priority held, or 0 when empty.
        /// </summary>
        public int MaxPriority
        {
            get { return priorities.Count == 0 ? 0 : priorities[priorities.Count - 1]; }
        }

        /// <summary>
        /// The lowest priority held, or 0 when empty.
        /// </summary>
        public int MinPriority
        {
            get { return priorities.Count == 0 ? 0 : priorities[0]; }
        }

        public void Add(T item, int priority)
        {
            int i = priorities.Count;
            while (i > 0 && priorities[i - 1] > priority)
            {
                --i;
            }
            items.Insert(i, item);
            priorities.Insert(i, priority);
        }

        public bool Remove(T item)
        {
            int i = items.IndexOf(item);
            if (i < 0)
            {
                return false;
            }
            items.RemoveAt(i);
            priorities.RemoveAt(i);
            return true;
        }
    }
}
