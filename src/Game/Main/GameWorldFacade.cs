/*
 * Gives Zenject an inject method taking the container and the world facade, so both must be
 * resolvable here.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.UI;
using Assets.Game.Core;
using UnityEngine;
using Zenject;

namespace Assets.Game.Main
{
    using Entities;

    public class GameWorldFacade : MonoBehaviour
    {
        [Inject]
        public void Construct(DiContainer container, Assets.Game.Entities.WorldFacade world)
        {
        }
    }
}
