/*
 * Reduces damage by defense: with r = defense/damage, the result is damage/(1+r+r²), floored at 1.
 * For example, 100 against 100 gives 33.
 */
using UnityEngine;
using Assets.Game.Entities;
using Assets.Game.Towers;
using Assets.Game.Spells;
using Assets.Game.Players;

namespace Assets.Game.Core
{
	class DamageCalculator
	{
		public DamageCalculator() { 
		
		}

		public static int Calc(int iDamage, int iDefense) {
			if (iDefense < 0) { return 0; }

			float damage = (float)iDamage;
			float defense = (float)iDefense;

			float res = defense / damage;
			float div = (damage / (1f + res + res * res));
			int ires = (int)div;
			if (ires < 1) { ires = 1; }
			return ires;
		}
	}

}
