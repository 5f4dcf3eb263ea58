/*
 * Declares how a combat piece behaves for a standalone player: the deck and card it uses, its
 * normalized cooldown, and whether it is passive, ready, draggable or clickable.
 */
using UnityEngine;
using Assets.Game.Decks;
using Assets.Game.Players;

namespace Assets.Game.UI.Combat.Pieces
{
    public interface IPieceStrategy
    {
        FixedDeck GetDeck(StandalonePlayer player);
        EntityCard GetCard(StandalonePlayer player, Core.EntityType type);

        float NormalizedCooltime { get; }

        bool IsPassive { get; }


        bool IsReady { get; }
        bool Draggable { get; }
        bool Clickable { get; }

    }
}
