using Assets.Game.Entities;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
    /// <summary>
    /// Creates one entity pool from its prefab and shares it through both of its contracts.
    /// </summary>
    public class WorldInstaller : MonoInstaller
    {
        public EntityPoolFacade entityPoolPrefab;

        public override void InstallBindings()
        {
            Container.Bind<IEntityPool>().FromComponentInNewPrefab(entityPoolPrefab).AsSingle();
            // The facade binding is resolved from the pool bound to the interface, so both share
            // one instance.
            Container.Bind<EntityPoolFacade>().FromResolveGetter<IEntityPool>(pool => (EntityPoolFacade)pool).AsSingle();
        }
    }
}
