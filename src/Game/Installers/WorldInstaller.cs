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
            // No source is given for the facade binding, so it is resolved from this type on its
            // own.
            Container.Bind<EntityPoolFacade>().AsSingle();
        }
    }
}
