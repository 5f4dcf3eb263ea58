using System;
using UnityEngine;

namespace Assets.QuaneRio
{
    /// <summary>
    /// An array-backed stack with a starting capacity. An inflatable stack doubles when full; a
    /// fixed one reports the overflow (a failed assertion) and grows anyway.
    /// The indexer reads from the bottom (0) to the top (Count-1).
    /// </summary>
    [Serializable]
    public class MyStack<T>
    {
        private T[] items;
        private int count;
        private readonly bool inflatable;

        public MyStack()
            : this(4, true)
        {
        }

        public MyStack(int capacity)
            : this(capacity, true)
        {
        }

        public MyStack(int capacity, bool inflatable)
        {
            this.items = new T[Math.Max(capacity, 1)];
            this.inflatable = inflatable;
        }

        public int Count
        {
            get { return count; }
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= count)
                {
                    throw new IndexOutOfRangeException();
                }
                return items[index];
            }
        }

        public void Push(T item)
        {
            if (count == items.Length)
            {
                Debug.Assert(inflatable, "stack is full");
                Array.Resize(ref items, items.Length * 2);
            }
            items[count++] = item;
        }

        /// <summary>
        /// Removes and returns the top; an empty stack throws InvalidOperationException.
        /// </summary>
        public T Pop()
        {
            var item = Peek();
            items[--count] = default(T);
            return item;
        }

        public T Peek()
        {
            if (count == 0)
            {
                throw new InvalidOperationException("stack is empty");
            }
            return items[count - 1];
        }
    }
}
