/*
 * Creates a WorldModel on injection from the given entity pool, a basic combat finish checker and
 * a new EntityContainerTable, and keeps it together with the DI container.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
using UnityEngine;
using Zenject;
namespace Assets.Game.Entities
{
    public class WorldFacade : MonoBehaviour
    {
        DiContainer container;

        WorldModel world;
        
        [Inject]
        public void Construct(DiContainer container, IEntityPool entityPool)
        {
            this.container = container;

            var cf = new BasicCombatFinishChecker();
            world = new WorldModel(entityPool, cf, new EntityContainerTable(null));
        }
    }
}
