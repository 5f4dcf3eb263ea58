/*
 * Builds a static map from each entity type to its category by checking whether the type's enum
 * name contains a category name. Get reads that map.
 */
using System;


namespace Assets.Game.Core
{
	using TableType = EntityDictionary<EntityCategory>;

	public class EntityCategoryTable
	{
		private static readonly TableType table;

		static EntityCategoryTable() {
			table = new TableType();
			var enums = Enum.GetValues(typeof(EntityType));
			var categories = Enum.GetValues(typeof(EntityCategory));
			foreach (EntityType et in enums) {
				var str = et.ToString();
				if (str.EndsWith("EndOfEnum")) {
					continue;
				}

				foreach (EntityCategory ct in categories) {
					// When several category names match, the one that comes later in enum order
					// wins.
					if (et.ToString().Contains(ct.ToString())) {
						table[et] = ct;
					}
				}
			}
		}

		public EntityCategoryTable() {
		
		}

		public static EntityCategoryTable Instance { get; private set; }

		public static EntityCategory Get(EntityType cardType) {
			return table[cardType];
		}
	}
}
