/*
 * Tracks the player's money through the persistent model. Use and Gain change model.Money first
 * and then call TriggerMoneyChange with the old and new totals.
 */
namespace Assets.Game.Players {
	public class PlayerMoneyFacade {
		PlayerPersistentModel model;

		public PlayerMoneyFacade(PlayerPersistentModel model) {
            this.model = model;
		}

		public bool Use(int val) {
			if (!this.CanUse(val)) {
				return false;
			}

			model.Money -= val;
			// The old total is rebuilt from the new one. For example, spending 30 from 100 sends
			// (100, 70).
			model.TriggerMoneyChange(this.Money + val, this.Money);
			return true;
		}

		public bool Gain(int val) {
			if (val <= 0) {
				return false;
			}

			model.Money += val;
			model.TriggerMoneyChange(this.Money - val, this.Money);
			return true;
		}

		public bool CanUse(int val) {
			return this.Money >= val;
		}

		public int Money {
			get {
				return model.Money; 
			}
		}

	}
}
