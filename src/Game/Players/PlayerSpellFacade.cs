/*
 * Reads and reorders the spell cards held in the persistent model. The first MaxSelectedSpell
 * slots of SpellCards count as the selected set, so a Swap that moves a card into or out of those
 * slots changes what IsSelected reports. Lookups work by entity type or by array index.
 */
using System;

using Assets.Game.DataSheets;
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Players {
	public class PlayerSpellFacade : IPlayerCardFacade {
		PlayerPersistentModel model;

        public PlayerSpellFacade(PlayerPersistentModel model) {
            this.model = model;
        }

		public bool IsSelected(EntityType t) {
			// Only the leading MaxSelectedSpell slots are checked, not the whole array.
			for (int i = 0;i < model.MaxSelectedSpell;i++) {
				if (model.SpellCards[i].Type == t) {
					return true;
				}
			}
			return false;
		}

		public bool Swap(EntityType t1, EntityType t2) {
			if (t1 == t2) {
				return false;
			}

			// Both types must be present. An index of -1 means not found and returns before
			// anything moves.
			int idx1 = -1;
			for (int i = 0;i < model.SpellCards.Length;i++) {
				if (model.SpellCards[i].Type == t1) {
					idx1 = i;
					break;
				}
			}

			if (idx1 == -1) {
				return false;
			}

			int idx2 = -1;
			for (int i = 0;i < model.SpellCards.Length;i++) {
				if (model.SpellCards[i].Type == t2) {
					idx2 = i;
					break;
				}
			}

			if (idx2 == -1) {
				return false;
			}

			CardStatus temp = model.SpellCards[idx1];
			model.SpellCards[idx1] = model.SpellCards[idx2];
			model.SpellCards[idx2] = temp;
			// Flags the model as changed after the in-place swap.
			model.Dirty = true;
			return true;
		}

        public CardStatus GetCardStatus(EntityType type) {
			Debug.Assert(EntityCategoryTable.Get(type) == EntityCategory.Spell);
			foreach (CardStatus status in model.SpellCards) {
				if (status.Type == type) {
					return status;
				}
			}
			// Returns null when no card of this spell type exists.
			return null;
		}

		public CardStatus GetCardStatus(int index) {
			Debug.Assert(index >= 0 && index < model.SpellCards.Length);
			return model.SpellCards[index];
		}
	}
}
