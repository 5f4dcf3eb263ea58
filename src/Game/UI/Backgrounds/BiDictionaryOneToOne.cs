using System;
using System.Collections.Generic;

/// <summary>
/// A one-to-one map looked up from either side. Each first and each second value may appear once;
/// adding either again throws. A value not in the map gives the default of the other side.
/// Kept as a list of pairs, so a (Unity) null value is a valid entry.
/// </summary>
public class BiDictionaryOneToOne<TFirst, TSecond>
{
    readonly List<KeyValuePair<TFirst, TSecond>> pairs = new List<KeyValuePair<TFirst, TSecond>>();
    readonly IEqualityComparer<TFirst> firstComparer;
    readonly IEqualityComparer<TSecond> secondComparer = EqualityComparer<TSecond>.Default;

    public BiDictionaryOneToOne()
        : this(EqualityComparer<TFirst>.Default)
    {
    }

    public BiDictionaryOneToOne(IEqualityComparer<TFirst> firstComparer)
    {
        this.firstComparer = firstComparer ?? EqualityComparer<TFirst>.Default;
    }

    public int Count { get { return pairs.Count; } }

    public void Add(TFirst first, TSecond second)
    {
        if (IndexOfFirst(first) >= 0 || IndexOfSecond(second) >= 0)
        {
            throw new ArgumentException("Duplicate first or second");
        }

        pairs.Add(new KeyValuePair<TFirst, TSecond>(first, second));
    }

    public TSecond GetByFirst(TFirst first)
    {
        int i = IndexOfFirst(first);
        return i < 0 ? default(TSecond) : pairs[i].Value;
    }

    public TFirst GetBySecond(TSecond second)
    {
        int i = IndexOfSecond(second);
        return i < 0 ? default(TFirst) : pairs[i].Key;
    }

    int IndexOfFirst(TFirst first)
    {
        for (int i = 0; i < pairs.Count; i++)
        {
            if (firstComparer.Equals(pairs[i].Key, first)) return i;
        }
        return -1;
    }

    int IndexOfSecond(TSecond second)
    {
        for (int i = 0; i < pairs.Count; i++)
        {
            if (secondComparer.Equals(pairs[i].Value, second)) return i;
        }
        return -1;
    }
}
