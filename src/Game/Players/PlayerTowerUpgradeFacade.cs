/*
 * Raises or lowers the tower level stored in the persistent model, paying or refunding through the
 * model's money facade. Prices come from TowerUpgradeList, indexed by the current level when
 * upgrading and by the new lower level when downgrading. Going up and then back down therefore
 * refunds exactly what was paid.
 */
using Assets.Game.Core;
using Assets.Game.DataSheets;

namespace Assets.Game.Players {
    public class PlayerTowerUpgradeFacade {
		PlayerPersistentModel model;

		public PlayerTowerUpgradeFacade(PlayerPersistentModel model) {
			this.model = model;
		}

		TowerStatus TowerStatus {
			get {
				return model.Tower;
            }
		}

		public bool Upgradable {
			get {
				TowerUpgradeList list = TowerUpgradeList.Instance;

				int level = this.TowerStatus.Level;
				// The level can't pass the list's MaxLevel.
				if (level >= list.MaxLevel) {
					return false;
				}

				TowerUpgradeCost cost = list.GetUpgradeCost(level);
				if (model.Money < cost.cost) {
					return false;
				}

				return true;
			}
		}

		public bool Downgradable {
			get {
				int level = this.TowerStatus.Level;
				// Level 1 is the floor, in line with TowerStatus's positive-level assertion.
				if (level <= 1) {
					return false;
				}

				return true;
			}
		}

		public int UpgradeCommonCost {
			get {
				int level = this.TowerStatus.Level;
				TowerUpgradeList list = TowerUpgradeList.Instance;
				TowerUpgradeCost cost = list.GetUpgradeCost(level);
				return cost.cost;
			}
		}

		public bool UpgradeCommon() {
			if (!this.Upgradable) {
				return false;
			}

			int level = this.TowerStatus.Level;
			
			// Upgradable has already checked the balance. The cost is read here, before the level
			// changes.
			model.MoneyView.Use(this.UpgradeCommonCost);
			this.TowerStatus.Level = level + 1;
            return true;
		}

		public bool DowngradeCommon() {
			if (!this.Downgradable) {
				return false;
			}

			int level = this.TowerStatus.Level;
			int newLevel = level - 1;

			PlayerMoneyFacade moneyView = model.MoneyView;
			// The level drops first, then the cost for newLevel is looked up. For example, going
			// from 3 to 2 refunds GetUpgradeCost(2), the price paid to go from 2 to 3.
			this.TowerStatus.Level = newLevel;

			TowerUpgradeList list = TowerUpgradeList.Instance;
			TowerUpgradeCost cost = list.GetUpgradeCost(newLevel);

			moneyView.Gain(cost.cost);
			return true;
		}
    }
}
