using Assets.Game.Core;
using Assets.Game.DataSheets;

namespace Assets.Game.Players
{
    /// <summary>
    /// Base of the troop and spell unlock facades: the card of one type, and its unlock row of the
    /// level-up sheet (stars needed, starting level).
    /// </summary>
    public abstract class AbstractPlayerUnlockFacade
    {
        protected readonly PlayerPersistentModel model;
        protected readonly EntityType entType;
        protected readonly CardStatus cardstatus;
        protected readonly EntityUnlock unlockInfo;

        protected AbstractPlayerUnlockFacade(PlayerPersistentModel model, EntityType entType)
        {
            this.model = model;
            this.entType = entType;
            this.cardstatus = model.GetCardStatus(entType);
            this.unlockInfo = LevelUpTable.Instance.GetTroopUnlock(entType);
        }

        /// <summary>
        /// Gives the card its starting level from the sheet (at least 1, so it counts as
        /// unlocked).
        /// </summary>
        protected void SetInitialLevel()
        {
            int level = unlockInfo.initialLevel;
            if (level < 1)
            {
                level = 1;
            }
            cardstatus.Level = level;
            model.Dirty = true;
        }
    }
}
