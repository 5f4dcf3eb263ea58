/*
 * Tracks unlock state for one spell card, using the base class's unlockInfo and cardstatus. The
 * card counts as unlocked at level 1 or above. It becomes unlockable once the star count reaches
 * unlockStar.
 */
using Assets.Game.DataSheets;
using Assets.Game.Core;
using Assets.Game.Util;
using Assets.Game.Entities;

namespace Assets.Game.Players {
	public class PlayerSpellUnlockFacade : AbstractPlayerUnlockFacade {

		public PlayerSpellUnlockFacade(PlayerPersistentModel model, EntityType entType) : base(model, entType) {}

		public int UnlockStar {
            get { 
				return unlockInfo.unlockStar;
			}
		}

        public bool Unlockable {
            get {
				if (this.IsUnlocked) {
					return false;
				}

				int star = unlockInfo.unlockStar;
				int count = StarCounter.Instance.GetCurrentCount();
				// For example, unlockStar 5 with 5 stars collected gives true.
				return count >= star;
			}
		}

		public bool IsUnlocked {
			get {
				return cardstatus.Level >= 1;
			}
		}

        public bool Unlock() {
			// Only a level-0 card is unlocked. Calling again returns false and sends no event.
			if (cardstatus.Level == 0) {
                this.SetInitialLevel();
				AnalyticsHelper.SendEvent_Unlock(entType, 1);
				return true;
			}
            return false;
        }
	}
}
