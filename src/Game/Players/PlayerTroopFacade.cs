/*
 * Queries the troop cards in the persistent model. GetCardStatus finds a card by type and returns
 * null if none matches. GetAvailableCards builds an EntityCard for each troop whose level is above
 * zero, taking its cost and cooldown from the entity's data accessor.
 */
using System;

using Assets.Game.DataSheets;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Decks;
using UnityEngine;

namespace Assets.Game.Players {
	public class PlayerTroopFacade : IPlayerCardFacade {
		PlayerPersistentModel model;

        public PlayerTroopFacade(PlayerPersistentModel model) {
            this.model = model;
        }

        public CardStatus GetCardStatus(EntityType type) {
			Debug.Assert(EntityCategoryTable.Get(type) == EntityCategory.Troop);
			foreach (CardStatus status in model.TroopCards) {
				if (status.Type == type) {
					return status;
				}
			}
			return null;
        }

		public EntityCard[] GetAvailableCards() {
			// Makes two passes: the first counts cards to size the array exactly, the second fills
			// it in model order.
			int count = 0;
			foreach (CardStatus status in model.TroopCards) {
                if (status.Level > 0) {
					count++;
				}
			}

			EntityCard[] cards = new EntityCard[count];

			int idx = 0;
			foreach (CardStatus status in model.TroopCards) {
				// This must use the same level test as the counting pass, or idx will overrun the
				// array or leave slots empty.
				if (status.Level > 0) {
					EntityEntryAccessor accessor = EntityEntryAccessorFactory.Instance.Get(status.Type);

					int cost = accessor.Cost;
					int cooltime = accessor.CooltimeMilliseconds;
					cards[idx] = new EntityCard(status.Type, status.Level, cost, cooltime);
					idx++;
				}
			}

			return cards;
		}
    }
}
