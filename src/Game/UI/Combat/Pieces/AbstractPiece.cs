/*
 * Shared base for combat pieces. The entity type and category come from a required
 * EntityTypeHolder. When injected, the base picks a troop or spell strategy from the category, and
 * then uses that strategy to find the player's deck and card for this piece. It also saves and
 * restores the local position and scale, so a piece can return to its starting place.
 */
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Players;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Combat.Pieces
{
    [RequireComponent(typeof(EntityTypeHolder))]
    public abstract class AbstractPiece : BaseBehaviour
    {
        EntityTypeHolder _typeHolder;
        /// <summary>
        /// Looked up lazily and cached; RequireComponent ensures the component is present.
        /// </summary>
        EntityTypeHolder TypeHolder
        {
            get
            {
                if (_typeHolder == null)
                {
                    _typeHolder = this.GetComponent<EntityTypeHolder>();
                }
                return _typeHolder;
            }
        }
        public EntityType Type { get { return this.TypeHolder.Type; } }
        public EntityCategory Category { get { return this.TypeHolder.Category; } }

        IPieceStrategy strategy;
        protected IPieceStrategy Strategy { get { return strategy; } }

        FixedDeck deck;
        protected FixedDeck Deck { get { return deck; } }
        EntityCard card;
        protected EntityCard Card { get { return card; } }

        [Inject]
        public void BaseConstruct(StandalonePlayer player)
        {
            // If the category is neither Troop nor Spell, the assert fires and strategy stays
            // null, so the GetDeck call below then fails.
            switch (Category)
            {
                case EntityCategory.Troop:
                    strategy = new PieceStrategy_Troop(this.Type, player);
                    break;
                case EntityCategory.Spell:
                    strategy = new PieceStrategy_Spell(this.Type, player);
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }

            // Deck and card are looked up once, at injection time; later changes to the player's
            // cards are not reflected here.
            deck = strategy.GetDeck(player);
            card = strategy.GetCard(player, Type);
        }

        protected Vector3 initialPos;
        protected Vector3 initialScale;
        /// <summary>
        /// Must run before RestoreTransform; until then both saved values are zero vectors.
        /// </summary>
        public void SaveTransform()
        {
            initialPos = this.transform.localPosition;
            initialScale = this.transform.localScale;
        }
        /// <summary>
        /// Writes local values, so the piece returns to the same place relative to its parent,
        /// wherever that parent has moved.
        /// </summary>
        public void RestoreTransform()
        {
            this.transform.localPosition = initialPos;
            this.transform.localScale = initialScale;
        }

        public Vector3 GetInitialPosition()
        {
            return initialPos;
        }
    }
}
