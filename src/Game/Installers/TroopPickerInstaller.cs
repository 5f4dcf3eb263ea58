/*
 * Binds only the single-range and multi-range deploy point prefabs, each transient, so every
 * resolve of either type makes a new instance of its prefab and returns that component.
 */
using Assets.QuaneRio;
using Assets.Game.Decks.DeployRegion;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
    class TroopPickerInstaller : MonoInstaller
    {
        public SingleRangeDeployPoint singleRangeDeployPointPrefab;
        public MultiRangeDeployPoint multiRangeDeployPointPrefab;

        public override void InstallBindings()
        {
            Container.Bind<SingleRangeDeployPoint>().FromComponentInNewPrefab(
                singleRangeDeployPointPrefab).AsTransient();
            Container.Bind<MultiRangeDeployPoint>().FromComponentInNewPrefab(
                multiRangeDeployPointPrefab).AsTransient();
        }

    }
}
