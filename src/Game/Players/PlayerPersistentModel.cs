using System;
using System.Linq;
using System.Xml.Serialization;
using Assets.Game.Core;
using Assets.QuaneRio.Storages;

namespace Assets.Game.Players
{
    /// <summary>
    /// The player's saved progress: money, tower level, and the troop and spell cards with their
    /// levels. Views and facades over it do the spending and the upgrades.
    /// </summary>
    [Serializable]
    [XmlRoot("player-persistent-model")]
    public class PlayerPersistentModel : IPersistentModel
    {
        public delegate void MoneyChangeHandler(int prev, int next);

        /// <summary>
        /// Raised by TriggerMoneyChange with the previous and the new amount.
        /// </summary>
        public event MoneyChangeHandler OnMoneyChange;

        public const int DefaultMoney = 0;

        /// <summary>
        /// Only the first two spell cards are taken into combat (left and right hand).
        /// </summary>
        public const int DefaultMaxSelectedSpell = 2;

        /// <summary>
        /// The food (gear) resource may rise to the last level of the resource sheet.
        /// </summary>
        public static int DefaultFoodMaxLevel
        {
            get { return ResourceLevels.Food.MaxLevel; }
        }

        int money = DefaultMoney;
        TowerStatus tower = new TowerStatus();
        CardStatus[] troopCards = new CardStatus[0];
        CardStatus[] spellCards = new CardStatus[0];
        bool dirty;

        PlayerMoneyFacade moneyView;
        PlayerSpellFacade spellView;
        PlayerTroopFacade troopView;
        PlayerTowerUpgradeFacade towerUpgradeView;

        #region saved

        [XmlElement("money")]
        public int Money
        {
            get { return money; }
            set
            {
                if (money != value)
                {
                    Dirty = true;
                }
                money = value;
            }
        }

        [XmlElement("tower")]
        public TowerStatus Tower
        {
            get { return tower; }
            set { tower = value; Dirty = true; }
        }

        [XmlArray("troop-cards"), XmlArrayItem("card")]
        public CardStatus[] TroopCards
        {
            get { return troopCards; }
            set { troopCards = value; Dirty = true; }
        }

        /// <summary>
        /// The order matters: the first MaxSelectedSpell cards are the ones taken into combat.
        /// </summary>
        [XmlArray("spell-cards"), XmlArrayItem("card")]
        public CardStatus[] SpellCards
        {
            get { return spellCards; }
            set { spellCards = value; Dirty = true; }
        }

        #endregion

        [XmlIgnore]
        public bool Dirty
        {
            get { return dirty; }
            set { dirty = value; }
        }

        [XmlIgnore]
        public int MaxSelectedSpell
        {
            get { return DefaultMaxSelectedSpell; }
        }

        #region views

        [XmlIgnore]
        public PlayerMoneyFacade MoneyView
        {
            get { return moneyView ?? (moneyView = new PlayerMoneyFacade(this)); }
        }

        [XmlIgnore]
        public PlayerSpellFacade SpellView
        {
            get { return spellView ?? (spellView = new PlayerSpellFacade(this)); }
        }

        [XmlIgnore]
        public PlayerTroopFacade TroopView
        {
            get { return troopView ?? (troopView = new PlayerTroopFacade(this)); }
        }

        [XmlIgnore]
        public PlayerTowerUpgradeFacade TowerUpgradeView
        {
            get { return towerUpgradeView ?? (towerUpgradeView = new PlayerTowerUpgradeFacade(this)); }
        }

        public PlayerSpellUnlockFacade CreateSpellUnlockFacade(EntityType t)
        {
            return new PlayerSpellUnlockFacade(this, t);
        }

        public PlayerTroopUnlockFacade CreateTroopUnlockFacade(EntityType t)
        {
            return new PlayerTroopUnlockFacade(this, t);
        }

        public PlayerUpgradeFacade CreateUpgradeFacade(EntityType t)
        {
            return new PlayerUpgradeFacade(this, t);
        }

        #endregion

        public void TriggerMoneyChange(int prev, int next)
        {
            if (OnMoneyChange != null)
            {
                OnMoneyChange(prev, next);
            }
        }

        /// <summary>
        /// The card of a troop or a spell, found in the list of its category; null if missing. The
        /// player's tower gets a card of the saved tower level, never new.
        /// </summary>
        public CardStatus GetCardStatus(EntityType t)
        {
            if (EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains(t))
            {
                return new CardStatus() { Type = t, Level = tower.Level, NewNotified = true };
            }
            var cards = EntityTypeExtensions.SpellUnitTypeSet.Contains(t) ? spellCards : troopCards;
            foreach (var card in cards)
            {
                if (card.Type == t)
                {
                    return card;
                }
            }
            return null;
        }

        /// <summary>
        /// What the player takes into combat: every troop card, the selected spell cards, the
        /// tower level, and the food resource from level 1 up to the sheet's last level.
        /// </summary>
        public PlayerConfig CreatePlayerConfig()
        {
            return new PlayerConfig()
            {
                troops = troopCards.Select(c => c.Clone()).ToArray(),
                spells = spellCards.Take(MaxSelectedSpell).Select(c => c.Clone()).ToArray(),
                towerLevel = tower.Level,
                foodConfig = new PlayerConfig.ResourceConfig()
                {
                    initialLevel = 1,
                    initialValue = -1,
                    maxLevel = DefaultFoodMaxLevel,
                    recoveryRatio = 1f,
                },
                manaRecoveryRatio = 1f,
            };
        }

        #region IPersistentModel

        /// <summary>
        /// A new player: no money, tower level 1, the first troop and the spells of the selected
        /// slots at level 1, every other card locked.
        /// </summary>
        public void FillDefaultValue()
        {
            var troops = EntityTypeExtensions.PlayerTroopUnitTypes
                .Select((t, i) => new CardStatus() { Type = t, Level = i == 0 ? 1 : 0 }).ToArray();
            var spells = EntityTypeExtensions.SpellUnitTypes
                .Select((t, i) => new CardStatus() { Type = t, Level = i < DefaultMaxSelectedSpell ? 1 : 0 }).ToArray();

            Money = DefaultMoney;
            Tower = new TowerStatus();
            TroopCards = troops;
            SpellCards = spells;
        }

        public void OnLoad()
        {
        }

        public bool OverWrite(IPersistentModel o)
        {
            var arg = o as PlayerPersistentModel;
            if (arg == null)
            {
                return false;
            }

            int prev = Money;
            Money = arg.Money;
            Tower = new TowerStatus() { Level = arg.Tower.Level };
            TroopCards = arg.TroopCards.Select(c => c.Clone()).ToArray();
            SpellCards = arg.SpellCards.Select(c => c.Clone()).ToArray();
            Dirty = true;
            TriggerMoneyChange(prev, Money);
            return true;
        }

        #endregion
    }
}
