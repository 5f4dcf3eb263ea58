// Stand-in for the C5 generic collection library (C5): IPriorityQueue<T> and IntervalHeap<T>, a real
// priority queue ordered by the given comparer (here a binary min-heap; FindMin/DeleteMin are the
// operations the game uses).
using System;
using System.Collections.Generic;

namespace C5
{
    public interface IPriorityQueue<T>
    {
        bool IsEmpty { get; }
        T FindMin();
        T DeleteMin();
        bool Add(T item);
    }

    public class IntervalHeap<T> : IPriorityQueue<T>
    {
        readonly List<T> heap = new List<T>();
        readonly IComparer<T> comparer;

        public IntervalHeap() : this(Comparer<T>.Default)
        {
        }

        public IntervalHeap(IComparer<T> comparer)
        {
            this.comparer = comparer ?? Comparer<T>.Default;
        }

        public bool IsEmpty { get { return heap.Count == 0; } }

        public T FindMin()
        {
            // An empty heap throws InvalidOperationException in this stub, while C5 throws its own
            // NoSuchItemException.
            if (heap.Count == 0) throw new InvalidOperationException("Heap is empty");
            return heap[0];
        }

        public bool Add(T item)
        {
            heap.Add(item);
            int i = heap.Count - 1;
            while (i > 0)
            {
                int p = (i - 1) / 2;
                if (comparer.Compare(heap[i], heap[p]) >= 0) break;
                Swap(i, p);
                i = p;
            }
            return true;
        }

        public T DeleteMin()
        {
            var min = FindMin();
            int last = heap.Count - 1;
            heap[0] = heap[last];
            heap.RemoveAt(last);
            int i = 0;
            while (true)
            {
                int l = 2 * i + 1, r = l + 1, m = i;
                if (l < heap.Count && comparer.Compare(heap[l], heap[m]) < 0) m = l;
                if (r < heap.Count && comparer.Compare(heap[r], heap[m]) < 0) m = r;
                if (m == i) break;
                Swap(i, m);
                i = m;
            }
            return min;
        }

        void Swap(int a, int b)
        {
            var t = heap[a];
            heap[a] = heap[b];
            heap[b] = t;
        }
    }
}
