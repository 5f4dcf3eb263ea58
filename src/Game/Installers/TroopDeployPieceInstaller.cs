/*
 * Binds the troop deployment prefabs into the Zenject container. Flat, waiting and deploy pieces
 * come as prefab arrays, each prefab bound under the string form of its Type so a consumer picks
 * the variant by id; deploy points and the piece facade are bound without an id. All bindings are
 * transient: each resolve instantiates the prefab anew and returns the component.
 */
using Assets.QuaneRio;
using Assets.Game.Decks.DeployRegion;
using Assets.Game.UI.Combat.Pieces;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{

    class TroopDeployPieceInstaller : MonoInstaller
    {
        public TroopPieceFacade piecePrefab = null;

        public TroopFlatPiece[] flatPicecPrefabs = null;
        public TroopWaitingPiece[] waitingPiecePrefabs = null;
        public TroopDeployPiece[] deployPiecePrefabs = null;

        public SingleRangeDeployPoint singleRangeDeployPointPrefab = null;
        public MultiRangeDeployPoint multiRangeDeployPointPrefab = null;

        override public void InstallBindings()
        { 
            // Null slots are skipped in each of the three loops; a prefab whose Type repeats
            // another's adds a second binding under that same id.
            foreach (var flatPiece in flatPicecPrefabs)
            {
                if (flatPiece == null)
                    continue;

                var id = flatPiece.Type.ToString();
                Container.Bind<TroopFlatPiece>().WithId(id)
                    .FromComponentInNewPrefab(flatPiece).AsTransient();
            }

            foreach (var waitingPiece in waitingPiecePrefabs)
            {
                if (waitingPiece == null)
                    continue;

                var id = waitingPiece.Type.ToString();
                Container.Bind<TroopWaitingPiece>().WithId(id)
                        .FromComponentInNewPrefab(waitingPiece).AsTransient();
            }

            foreach (var deployPiece in deployPiecePrefabs)
            {
                if (deployPiece == null)
                    continue;

                var id = deployPiece.Type.ToString();
                Container.Bind<TroopDeployPiece>().WithId(id)
                            .FromComponentInNewPrefab(deployPiece).AsTransient();
            }

            Container.Bind<SingleRangeDeployPoint>().FromComponentInNewPrefab(
                singleRangeDeployPointPrefab).AsTransient();
            Container.Bind<MultiRangeDeployPoint>().FromComponentInNewPrefab(
                multiRangeDeployPointPrefab).AsTransient();

            // piecePrefab defaults to null, so it must be assigned for this binding to have a
            // prefab to instantiate.
            Container.Bind<TroopPieceFacade>().FromComponentInNewPrefab(
                piecePrefab).AsTransient();
        }
    }
}
