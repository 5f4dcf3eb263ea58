/*
 * Only stores the DI container given to its constructor and exposes no members.
 */
using Zenject;

namespace Assets.Game.Entities
{
    public class EntityPoolModel
    {
        DiContainer container;

        public EntityPoolModel(DiContainer container)
        {
            this.container = container;
        }
    }
}
