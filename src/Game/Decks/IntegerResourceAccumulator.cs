/*
 * Wraps a SimpleResourceAccumulator and feeds it per-level settings from a level table. On each
 * level up, the cap, recovery time and upgrade cost switch to the new level's entry.
 */
using System;
using Vexe.Runtime.Extensions;


namespace Assets.Game.Decks
{
	using Game.Core;

	/// <summary>
	/// Max caps the resource and Initial is the starting value unless overridden.
	/// RecoveryMilliseconds is the time one unit takes at ratio 1 and time scale 1; UpgradeCost is
	/// what leaving this level costs.
	/// </summary>
	[Serializable]
	public class ResourceAccumulatorSettings
	{
		public int Max;
		public int Initial;
		public int RecoveryMilliseconds;
		public int UpgradeCost;
	}



	public class IntegerResourceAccumulator : IResourceAccumulator
	{
		ResourceLevels levelTable;
		SimpleResourceAccumulator accum;

		public IntegerResourceAccumulator(ResourceLevels levelTable, int lv, int maxLv, int initial, float recoveryRatio)
		{
			this.levelTable = levelTable;
			this.accum = new SimpleResourceAccumulator(levelTable[lv], lv, maxLv, initial, recoveryRatio);
		}

		/// <summary>
		/// The level is raised first so the table is read at the new level.
		/// </summary>
		public void LevelUp()
		{
			accum.LevelUp();
			accum.Settings = levelTable[accum.CurrentLevel];
		}

		public void UseResource(int cost)
		{
			accum.UseResource(cost);
		}

		public void GainResource(float res)
		{
			accum.GainResource(res);
		}

		public void FixedTick(float dt)
		{
			accum.FixedTick(dt);
		}


		public bool Upgradable => accum.Upgradable;
		public int UpgradeCost => accum.UpgradeCost;
		public int Available => accum.Available;
		public float Current => accum.Current;
		public int Max => accum.Max;
		public int CurrentLevel => accum.CurrentLevel;
		public int MaxLevel => accum.MaxLevel;
		/// <summary>
		/// Reads the table at MaxLevel regardless of the current level.
		/// </summary>
		public int MaxResoruceAtMaxLevel => levelTable[MaxLevel].Max;
		public float TimeScale
		{
			get { return accum.TimeScale; }
			set { accum.TimeScale = value; }
		}
	}
}
