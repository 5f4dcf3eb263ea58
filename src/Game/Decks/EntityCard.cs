/*
 * Holds one card's stats (entity type, level, cost and cooldown) as Unity-serialized fields with
 * read-only accessors. It also reports how close a resource amount is to paying the card's cost.
 */
using System;
using System.Text;




namespace Assets.Game.Decks
{
	using Game.Core;

	[Serializable]
	public class EntityCard : IEntityCard
	{
		/// <summary>
		/// Shared placeholder built from the invalid values below. Its cost of int.MaxValue keeps
		/// GetNormalizedReady near zero for any ordinary resource amount.
		/// </summary>
		public static readonly EntityCard None = new EntityCard();

		const EntityType InvalidEntityType = EntityType.None;
		const int InvalidLevel = -1;
		const int InvalidCost = int.MaxValue;
		const int InvalidCooltime = -1;

		[UnityEngine.SerializeField]
		EntityType entType;
		[UnityEngine.SerializeField]
		int level;
		[UnityEngine.SerializeField]
		int cost;
		[UnityEngine.SerializeField]
		int cooltime;

		public EntityCard() : this(InvalidEntityType, InvalidLevel, InvalidCost, InvalidCooltime)
		{
		}

		public EntityCard(EntityType type, int level, int cost, int cooltime)
		{
			this.entType = type;
			this.level = level;
			this.cost = cost;
			this.cooltime = cooltime;
		}

		public EntityType EntType => this.entType;
		public int Level => this.level;
		public int Cost => this.cost;
		public int Cooltime => this.cooltime;
		public EntityCategory Category => EntityCategoryTable.Get(EntType);

		/// <summary>
		/// Returns res as a fraction of cost, capped at 1. With cost 4, res 3 gives 0.75 and res 6
		/// gives 1; with cost 0, any res of 0 or more gives 1.
		/// </summary>
		public float GetNormalizedReady(float res)
		{
			if (res >= cost)
				return 1f;

			return res / cost;
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("EntityCard[");
			// Fields are appended with no separator between them.
			sb.AppendFormat("EntType={0}", QuaneRio.EnumExtensions<EntityType>.ConvertString(this.EntType));
			sb.AppendFormat("Cost={0}", this.Cost);
			sb.AppendFormat("Cooltime={0}", this.Cooltime);
			sb.AppendFormat("Lv={0}", this.Level);
			sb.Append("]");

			return sb.ToString();
		}
	}

}
