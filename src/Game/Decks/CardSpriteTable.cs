using Assets.Game.Core;
using UnityEngine;
using Zenject;

namespace Assets.Game.Decks
{
    /// <summary>
    /// The card sprite of each troop and spell, as CardInstaller binds them: a Sprite with the
    /// EntityType name as id. Null for a type that has no card.
    /// </summary>
    public class CardSpriteTable
    {
        readonly DiContainer container;

        public CardSpriteTable(DiContainer container)
        {
            this.container = container;
        }

        public Sprite Get(EntityType type)
        {
            return container.TryResolveId<Sprite>(type.ToString());
        }
    }
}
