/*
 * Pairs a level-based resource accumulator with a fixed hand of cards, loaded from the player
 * config as either troop or spell cards. Spending, gaining and per-tick recovery all go through
 * the accumulator, and each raises OnChanged with the change, the value before and the value
 * after. An upgrade spends the current level's cost and then moves the accumulator up one level.
 * Manual upgrades can be switched off, and while they are off Upgradable also reports false.
 */
using System;
using Assets.QuaneRio.Utils;
using Assets.Game.Players;
using Vexe.Runtime.Extensions;
using Debug = UnityEngine.Debug;
using UnityEngine;

/*
 * 덱
 *
 * 리소스 및 패를 갖고있는 컨테이너
 */


namespace Assets.Game.Decks
{
	[Serializable]
	public class FixedDeck
	{
		[SerializeField]
		float elapsedSeconds;
		protected IntegerResourceAccumulator resourceAccum;

		int previousResource;

		/// <summary>
		/// Listeners receive the delta, the previous Current value and the new Current value, in
		/// that order.
		/// </summary>
		public event ResourceChangeHandler OnChanged;
		public event ManualUpgradableChangeHandler OnManualUpgradeChanded;

		bool manualUpgradable = true;

		/// <summary>
		/// Initialize must run first because it creates the Hands object that the next line fills.
		/// </summary>
		public FixedDeck(TroopDeckSettings settings, PlayerConfig playerConfig)
		{
			Initialize(settings);
			Hands.Initialize(playerConfig.GetTroopEntityCards());
		}

		public FixedDeck(SpellDeckSettings settings, PlayerConfig playerConfig)
		{
			Initialize(settings);
			Hands.Initialize(playerConfig.GetSpellEntityCards());
		}

		public int AvailableResource => resourceAccum.Available;
		public float CurrentResource => resourceAccum.Current;

		public int MaxResourceAtMaxLevel => resourceAccum.MaxResoruceAtMaxLevel;

		IResourceAccumulator ResourceAccum => resourceAccum;

		public FixedHands<EntityCard> Hands { get; private set; }

		public bool GetHandCard(int idx, out EntityCard card) => Hands.TryGetCard(idx, out card);

		public bool ManualUpgradable
		{
			get
			{
				return this.manualUpgradable;
			}
			set
			{
				if (value != this.manualUpgradable)
				{
					this.manualUpgradable = value;
					if (OnManualUpgradeChanded != null)
					{
						OnManualUpgradeChanded(value);
					}
				}
			}
		}

		/// <summary>
		/// The maxLevel correction below writes into the settings object passed in, so the caller's
		/// settings change too. The accumulator is then built from the corrected values.
		/// </summary>
		void Initialize(BaseDeckSettings settings)
		{
			// add defensive code due to human error
			if (settings.maxLevel < settings.level)
				settings.maxLevel = settings.level;

			resourceAccum = new IntegerResourceAccumulator(
				settings.levelTable,
				settings.level,
				settings.maxLevel,
				settings.initialValue,
				settings.recoveryRatio);
			previousResource = resourceAccum.Available;
			Hands = new FixedHands<EntityCard>();
		}

		public bool Upgrade()
		{
			if (!ManualUpgradable)
				return false;

			if (!Upgradable)
				return false;

			// The cost is spent before LevelUp because UpgradeCost is read from the current
			// level's settings, and LevelUp replaces those with the next level's.
			UseResource(UpgradeCost);
			ResourceAccum.LevelUp();

			return true;
		}

		public int UpgradeCost => ResourceAccum.UpgradeCost;
		public bool Upgradable
		{
			get
			{
				if (!ManualUpgradable)
					return false;
				return ResourceAccum.Upgradable;
			}
		}
		public int MaxLevel => ResourceAccum.MaxLevel;
		public int CurrentLevel => ResourceAccum.CurrentLevel;

		/// <summary>
		/// Fails without changing anything when Available, the whole-number part of Current, is
		/// below cost. For example, a Current of 2.9 cannot pay 3.
		/// </summary>
		public bool UseResource(int cost)
		{
			if (resourceAccum.Available < cost)
				return false;

			resourceAccum.UseResource(cost);

			var currRes = CurrentResource;
			if (OnChanged != null)
			{
				// The value before is rebuilt by adding the cost back to the new value.
				OnChanged(-cost, currRes + cost, currRes);
			}
			return true;
		}

		/// <summary>
		/// Zero or negative amounts are rejected and raise no event.
		/// </summary>
		public bool GainResource(float res)
		{
			if (res <= 0)
				return false;

			resourceAccum.GainResource(res);

			var currRes = CurrentResource;
			if (OnChanged != null)
			{
				// The previous value is derived as the new value minus res.
				OnChanged(res, currRes - res, currRes);
			}
			return true;
		}

		/// <summary>
		/// Only charges the resource; the card stays in the hand.
		/// </summary>
		public bool Use(EntityCard card)
		{
			if (card.Cost > resourceAccum.Available)
				return false;

			UseResource(card.Cost);
			return true;
		}

		public bool Use(int idx)
		{
			EntityCard card;
			if (!GetHandCard(idx, out card))
				return false;

			return Use(card);
		}

		public float TimeScale
		{
			get { return resourceAccum.TimeScale; }
			set { resourceAccum.TimeScale = value; }
		}

		/// <summary>
		/// Raises OnChanged on every tick, even when the change is zero, for example once Current
		/// has reached Max.
		/// </summary>
		public virtual void FixedTick(float dt)
		{
			this.elapsedSeconds += dt;

			float prevResource = resourceAccum.Current;
			resourceAccum.FixedTick(dt);
			float currRes = resourceAccum.Current;

			if (OnChanged != null)
			{
				OnChanged(currRes - prevResource, prevResource, currRes);
			}
			this.previousResource = AvailableResource;
		}

		public int MaxResource => resourceAccum.Max;
	}
}
