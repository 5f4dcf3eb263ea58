using System;
using System.Collections.Generic;

namespace ObralinUtils
{
    /// <summary>
    /// An equality comparer for an enum type that compares the underlying values without boxing,
    /// for the HashSets and Dictionaries keyed by enums.
    /// </summary>
    public sealed class EnumComparer<T> : IEqualityComparer<T>, IComparer<T> where T : struct, Enum
    {
        public static readonly EnumComparer<T> Instance = new EnumComparer<T>();

        EnumComparer() { }

        public bool Equals(T x, T y)
        {
            return EqualityComparer<T>.Default.Equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return EqualityComparer<T>.Default.GetHashCode(obj);
        }

        public int Compare(T x, T y)
        {
            return Comparer<T>.Default.Compare(x, y);
        }
    }
}
