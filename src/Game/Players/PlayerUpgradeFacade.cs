using Assets.Game.Core;
using Assets.Game.DataSheets;

namespace Assets.Game.Players
{
    /// <summary>
    /// Upgrades and downgrades one troop or spell card with gold, as PlayerTowerUpgradeFacade does
    /// for the tower. Costs come from the level-up sheet (EntityValueFacade).
    /// </summary>
    public class PlayerUpgradeFacade
    {
        PlayerPersistentModel model;
        EntityType entType;

        public PlayerUpgradeFacade(PlayerPersistentModel model, EntityType entType)
        {
            this.model = model;
            this.entType = entType;
        }

        public CardStatus CardStatus
        {
            get { return model.GetCardStatus(entType); }
        }

        public int MaxLevel
        {
            get { return EntityValueFacade.Instance.GetMaxLevel(entType); }
        }

        public bool IsMaxLevel
        {
            get { return CardStatus.Level >= MaxLevel; }
        }

        /// <summary>
        /// Price of the step up from the current level.
        /// </summary>
        public int UpgradeCost
        {
            get { return EntityValueFacade.Instance.GetUpgradeCost(entType, CardStatus.Level); }
        }

        /// <summary>
        /// Needs an unlocked card below its max level and enough money for the step up.
        /// </summary>
        public bool Upgradable
        {
            get
            {
                if (CardStatus.Level < 1)
                {
                    return false;
                }
                if (IsMaxLevel)
                {
                    return false;
                }
                return model.Money >= UpgradeCost;
            }
        }

        /// <summary>
        /// Level 1 is the floor; a card is never locked again by a downgrade.
        /// </summary>
        public bool Downgradable
        {
            get { return CardStatus.Level > 1; }
        }

        public bool Upgrade()
        {
            if (!Upgradable)
            {
                return false;
            }

            var status = CardStatus;
            // The cost is read before the level changes, so it is the price of this step.
            model.MoneyView.Use(UpgradeCost);
            status.Level = status.Level + 1;
            model.Dirty = true;
            return true;
        }

        /// <summary>
        /// Refunds the price of the step being undone: going from 3 to 2 returns the cost at 2.
        /// </summary>
        public bool Downgrade()
        {
            if (!Downgradable)
            {
                return false;
            }

            var status = CardStatus;
            int newLevel = status.Level - 1;
            status.Level = newLevel;
            model.Dirty = true;
            model.MoneyView.Gain(EntityValueFacade.Instance.GetUpgradeCost(entType, newLevel));
            return true;
        }
    }
}
