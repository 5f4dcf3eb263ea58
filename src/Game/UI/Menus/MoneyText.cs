/*
 * Shows the player's money in a UI text. It subscribes to the persisted model's money change event
 * in Awake and unsubscribes in OnDestroy; the first call passes 0 as the previous amount only to
 * draw the current value.
 */
using Assets.Game.Players;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Menus
{
	public class MoneyText : MonoBehaviour
	{
		public Text moneyText;

		private void Awake()
		{
			PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
			m.OnMoneyChange += OnMoneyChange;
			OnMoneyChange(0, m.Money);
		}

		private void OnDestroy()
		{
			PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
			m.OnMoneyChange -= OnMoneyChange;
		}

		private void OnMoneyChange(int prev, int next)
		{
			if (moneyText == null) {
				return;
			}

			string text = string.Format("Money: {0}", next);
			moneyText.text = text;
		}
	}
}
