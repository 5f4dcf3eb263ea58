/*
 * Serializable first-in first-out pool of integer IDs in the inclusive range from first to last.
 * Retrieve dequeues the oldest available ID and throws EmptyPoolException when none remain. Store
 * puts an ID back at the end of the queue, ignores Reserved, and rejects IDs outside the range.
 * Only the two bounds are serialized; the private queue is not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    [Serializable]
    public class UniqueIdPool
    {
        public class EmptyPoolException : Exception
        {
            public EmptyPoolException() : base() { }
            public EmptyPoolException(string message) : base(message) { }
        }
        public class OutOfRangeException : Exception
        {
            public OutOfRangeException() : base() { }
            public OutOfRangeException(string message) : base(message) { }
        }

        private Queue<int> pool;
        public const int Reserved = -1;

        [SerializeField]
        private int firstUniqueID;

        [SerializeField]
        private int lastUniqueID;

        public UniqueIdPool(int first, int last)
        {
            this.FirstUniqueID = first;
            this.LastUniqueID = last;

            // For example, first 10 and last 14 give capacity 5 and IDs 10 to 14. If last is below
            // first, capacity is clamped to 0 and the pool starts empty.
            int capacity = (last - first + 1);

            if (capacity < 0)
                capacity = 0;

            pool = new Queue<int>(capacity);

            for(int i = first; i <= last; ++i)
            {
                pool.Enqueue(i);
            }
        }

        public int Count { get { return pool.Count; } }

        public int FirstUniqueID
        {
            get { return firstUniqueID; }
            private set { firstUniqueID = value; }
        }

        public int LastUniqueID
        {
            get { return lastUniqueID; }
            private set { lastUniqueID = value; }
        }

        public int Retrieve()
        {
            if (Count == 0)
                throw new EmptyPoolException("no unique id remained!");

            return pool.Dequeue();
        }

        public void Store(int uid)
        {
            // Reserved is checked before the range, so -1 never throws even when the range
            // excludes it.
            if (uid == Reserved)
                return;
            if (uid > LastUniqueID || uid < FirstUniqueID)
                throw new OutOfRangeException("invalid unique id");

            // Store does not check whether uid is already queued, so storing an ID twice lets
            // Retrieve hand it out twice.
            pool.Enqueue(uid);
        }

        /// <summary>
        /// Checks only the range, not whether the ID is currently handed out.
        /// </summary>
        public bool IsOwner(int uid)
        {
            return FirstUniqueID <= uid && uid <= LastUniqueID;
        }
    }
}
