/*
 * Registers in the Zenject container what the spell deployment UI builds from prefabs. The
 * settings object is bound as an instance; waiting and deploy piece prefabs are each bound under a
 * string id taken from their Type; deploy points, the trajectory renderer and the piece facade get
 * plain bindings. Every prefab binding is transient, so each resolve creates a new copy of the
 * prefab and returns the requested component from it.
 */
using Assets.QuaneRio;
using Assets.Game.Decks.DeployRegion;
using Assets.Game.UI.Combat.Pieces;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
    class SpellDeployPieceInstaller : MonoInstaller
    {
        public SpellPieceFacade piecePrefab = null;

        public SpellWaitingPiece[] waitingPiecePrefabs = null;
        public SpellDeployPiece[] deployPiecePrefabs = null;

        public SingleRangeDeployPoint singleRangeDeployPointPrefab = null;
        public MultiRangeDeployPoint multiRangeDeployPointPrefab = null;

        public SpellDeploySettings spellDeploySettings = null;
        public TrajectoryRenderer trajectoryRenderer = null;

        override public void InstallBindings()
        {
            Container.Bind<SpellDeploySettings>().FromInstance(spellDeploySettings);

            foreach (SpellWaitingPiece waitingPiece in waitingPiecePrefabs)
            {
                // Empty slots in the inspector array are skipped rather than bound.
                if (waitingPiece == null)
                    continue;

                // Consumers must resolve with this same string; two prefabs of one Type would give
                // two bindings under one id.
                var id = waitingPiece.Type.ToString();
                Container.Bind<SpellWaitingPiece>().WithId(id)
                        .FromComponentInNewPrefab(waitingPiece).AsTransient();
            }

            foreach (var deployPiece in deployPiecePrefabs)
            {
                if (deployPiece == null)
                    continue;

                var id = deployPiece.Type.ToString();
                Container.Bind<SpellDeployPiece>().WithId(id)
                            .FromComponentInNewPrefab(deployPiece).AsTransient();
            }

            Container.Bind<SingleRangeDeployPoint>().FromComponentInNewPrefab(
                singleRangeDeployPointPrefab).AsTransient();
            Container.Bind<MultiRangeDeployPoint>().FromComponentInNewPrefab(
                multiRangeDeployPointPrefab).AsTransient();

            Container.Bind<TrajectoryRenderer>().FromComponentInNewPrefab(
                trajectoryRenderer).AsTransient();
            Container.Bind<SpellPieceFacade>().FromComponentInNewPrefab(
                piecePrefab).AsTransient();
        }
    }

}
