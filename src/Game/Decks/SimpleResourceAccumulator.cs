/*
 * Holds a float resource that refills over time up to the Max of its current settings and is spent
 * in whole units. It also tracks a level that callers raise. Settings can be replaced at any time,
 * so Max, recovery speed and upgrade cost follow whichever object was assigned last.
 */
using Vexe.Runtime.Extensions;
using UnityEngine;
using Debug = UnityEngine.Debug;

/*
 * 시간에 흐름에 의해 리소스 충전되는 장치
 */

namespace Assets.Game.Decks
{
	public class SimpleResourceAccumulator : IResourceAccumulator
	{
		/// <summary>
		/// Passing any negative initial value, such as this one, keeps Settings.Initial as the
		/// starting value.
		/// </summary>
		public const int UseDefaultInitialValue = -1;

		int level;
		int maxLevel;
		float recoveryRatio;
		float currentVal;
		float _timeScale = 1f;

		public SimpleResourceAccumulator(ResourceAccumulatorSettings settings, int lv, int maxLv, int initial, float recoveryRatio)
		{
			Settings = settings;
			level = lv;
			maxLevel = maxLv;
			this.recoveryRatio = recoveryRatio;

			int value = Settings.Initial;
			if (initial >= 0)
				value = initial;

			currentVal = value;
		}
		public ResourceAccumulatorSettings Settings { get; set; }

		/// <summary>
		/// Truncates toward zero, so 3.7 gives 3.
		/// </summary>
		public int Available => (int)this.currentVal;

		public float Current => currentVal;

		public int Max => Settings.Max;

		public int MaxLevel => maxLevel;

		public int CurrentLevel => level;

		public bool Upgradable
		{
			get
			{
				// Compared with equality only. LevelUp does not check this bound itself, so
				// callers check Upgradable first.
				if (CurrentLevel == MaxLevel)
					return false;
				if (Available < Settings.UpgradeCost)
					return false;

				return true;
			}
		}

		public int UpgradeCost => Settings.UpgradeCost;

		public float TimeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}

		public void FixedTick(float dt)
		{
			// Gain per tick is dt divided by the recovery time in seconds, scaled by recoveryRatio
			// and TimeScale. With 2000 ms, dt 0.02, ratio 1.5 and scale 1, that is 0.02 / 2 * 1.5
			// = 0.015.
			float seconds = Settings.RecoveryMilliseconds * 0.001f;

			var diffByTime = dt / seconds;

			diffByTime *= recoveryRatio;
			diffByTime *= TimeScale;

			currentVal = Clamp(currentVal + diffByTime);
		}

		public void GainResource(float res)
		{
			if (res <= 0)
				return;

			currentVal = Clamp(currentVal + res);
		}

		public void LevelUp()
		{
			level++;
		}

		/// <summary>
		/// Does nothing when currentVal is below cost, so the value never goes negative here.
		/// </summary>
		public void UseResource(int cost)
		{
			int refcost = cost;
			if (currentVal >= refcost)
			{
				currentVal -= refcost;
			}
		}

		/// <summary>
		/// Caps only from above; values below Max pass through unchanged.
		/// </summary>
		float Clamp(float val)
		{
			var maxresource = Settings.Max;
			if (val > maxresource)
				return maxresource;
			return val;
		}
	}

}
