/*
 * Turns a projectile data row into two flags. knockable is true only when nKnockable equals 1.
 * melee is true for the FSM name "ProjectileMelee" and false for "ProjectileLaunch".
 */
using Assets.Game.DataSheets;
using UnityEngine;

namespace Assets.Game.Core
{
    /// <summary>
    /// ProjectileDataEntry wrapper class
    /// </summary>
    public struct ProjectileEntryWrapper
    {
        private readonly ProjectileDataEntry entry;

        public readonly bool knockable;
        public readonly bool melee;

        public ProjectileEntryWrapper(ProjectileDataEntry entry)
        {
            this.entry = entry;
            knockable = (entry.nKnockable == 1);

            if (entry.sFSM == "ProjectileMelee")
            {
                melee = true;
            }
            else if (entry.sFSM == "ProjectileLaunch")
            {
                melee = false;
            }
            else
            {
                // Any other FSM name is treated as non-melee after the assertion logs.
                Debug.Assert(false, "do not reach");
                melee = false;
            }
        }
    }
}
