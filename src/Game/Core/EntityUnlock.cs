/*
 * Read-only record of one entity type's unlock cost, unlock star value, and initial and maximum
 * level, copied from a LevelUpDataEntry when it is constructed.
 */
using Assets.Game.DataSheets;

namespace Assets.Game.Core
{
    public class EntityUnlock
    {
        public readonly EntityType type;
        public readonly int unlockCost;
        public readonly int unlockStar;
        public readonly int initialLevel;
        public readonly int maxLevel;

        public EntityUnlock(EntityType entType, LevelUpDataEntry entry)
        {
            this.type = entType;

            this.unlockCost = entry.nUnlockCost;
            this.unlockStar = entry.nUnlockStar;
            this.initialLevel = entry.nInitialLevel;
            this.maxLevel = entry.nMaxLevel;
        }
    }
}
