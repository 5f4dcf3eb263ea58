/*
 * Scores a unit's combat power as the square root of damage per second times health, raised by 10%
 * for each level above 1. The overloads take raw stats, a troop data entry, or an entity type
 * looked up through EntityDataTable.
 */
using UnityEngine;

using Vexe.Runtime.Types;

using Assets.QuaneRio.Utils;
using Assets.Game.DataSheets;
using Assets.Game.Core;

namespace Assets.Game.Stages
{
    class PowerCalculator
    {
        public static float Calc(float damage, float cooltime, float hp, float lv)
        {
            // Levels of 1 or below, including 0 and negatives, are treated as 1, so the level
            // factor is never below 1.
            if (lv <= 1f)
            {
                lv = 1f;
            }

            // With damage 100, cooltime 1 and hp 400, this gives sqrt(40000) = 200; at lv 3 it
            // becomes 200 × 1.21 = 242. A zero cooltime makes the float division infinite.
            return Mathf.Sqrt(damage / cooltime * hp) * Mathf.Pow(1.1f, lv - 1f);
        }

        public static float CalcPower(TroopDataEntry entry, int lv)
        {
            int damage = entry.nDamage;
            // The hit speed is scaled by 0.001, so 1500 becomes a cooltime of 1.5.
            float cooltime = entry.nHitSpeed * 0.001f;
            int hp = entry.nHealth;

            return Calc(damage, cooltime, hp, lv);
        }

        public static float Calc(EntityType enttype, int lv)
        {
            // Rejected before the table lookup, which lets callers such as StageDifficulty surface
            // bad spawn entries.
            if (enttype == EntityType.__NONE__)
            {
                throw new InvalidTroopTypeException("EntityType None found");
            }

            var entry = EntityDataTable.Instance.GetTroop(enttype);
            return CalcPower(entry, lv);
        }
    }
}
