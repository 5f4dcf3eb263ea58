/*
 * Stores a set of items copied to an array once and gives indexed, bounds-checked access to them.
 * Count and the indexer need Initialize to have run first.
 */
using System.Collections.Generic;
using System.Linq;


namespace Assets.Game.Decks
{
	public class FixedHands<T>
	{
		T[] items;

		public FixedHands()
		{
		}

		public int Count => items.Length;

		public T this[int idx] => items[idx];

		public void Initialize(IEnumerable<T> items)
		{
			UnityEngine.Debug.Assert(this.items == null, "already initialized");
			this.items = items.ToArray();
		}

		public bool TryGetCard(int idx, out T card)
		{
			if (idx < 0 || idx >= Count)
			{
				card = default(T);
				return false;
			}

			card = this[idx];
			return true;
		}
	}
}
