/*
 * Declares a lookup that returns the card status for a given entity type.
 */
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Effects;
using UnityEngine;

namespace Assets.Game.Players
{
    public interface IPlayerCardFacade
    {
        CardStatus GetCardStatus(EntityType type);
    }
}
