/*
 * Combat tutorial flow for the challenge guide. Construct resolves the guide when the stage
 * matches, and Initialize adds nothing beyond the base class's wait for the world. Its prefab set
 * binds a single guide type.
 */
using System;
using UnityEngine;
using Zenject;

using Assets.Game.UI;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.Pieces;
using Assets.Game.Main;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Core;

namespace Assets.Game.Tutorials
{
    class TutorialFlow_Challenge : TutorialFlow_Base
    {
        public TutorialFlow_Challenge()
            : base()
        { }

        [Inject]
        public void Construct(DiContainer container, ChallengeGuidePrefabs prefabs)
        {
            if (IsRequired())
            {
                Type[] types = prefabs.GetGuideTypes();
                RegisterGuideByTypes(container, types);
            }
        }

        public override GuideType GuideType
        {
            get { return GuideType.Combat; }
        }

        protected override void Initialize()
        {
        }
    }

    [Serializable]
    public class ChallengeGuidePrefabs : BaseGuidePrefabs
    {
        public Guide_Challenge challenge;

        public override void Bind(DiContainer c)
        {
            // AsTransient builds a new instance from the prefab on every resolve, whereas the
            // other guide sets here bind AsSingle.
            c.Bind<Guide_Challenge>().FromComponentInNewPrefab(challenge).AsTransient();
        }
    }
}
