/*
 * Exposes the strategy's ready, draggable and clickable flags, so a waiting piece can show its
 * state without knowing whether it is a troop or a spell.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.Game.Core;
using Zenject;
using Assets.Game.Installers;
using Assets.Game.Players;

namespace Assets.Game.UI.Combat.Pieces
{
    public abstract class AbstractWaitingPiece : AbstractPiece
    {
        public bool IsReady { get { return this.Strategy.IsReady; } }
        public bool Draggable { get { return this.Strategy.Draggable; } }
        public bool Clickable { get { return this.Strategy.Clickable; } }
    }
}
