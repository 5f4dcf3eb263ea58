/*
 * Declares a combat card button for card type T that can be updated with an index, a card and an
 * integer, exposes the card and its selection state, and can be clicked.
 */
using Assets.Game.Decks;
using Assets.Game.Entities;
using Assets.Game.Spells;
using UnityEngine;

namespace Assets.Game.UI.Combat
{
    public interface ICardButton<T>
    {
        void UpdateCard(int idx, T card, int res);

        T Card { get; }

        bool Selected { get; set; }

        void ClickButton();
    }


}
