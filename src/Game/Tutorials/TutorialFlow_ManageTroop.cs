/*
 * Main-menu tutorial flow for managing troops. It binds one guide and has an empty Initialize,
 * which runs at once in Start.
 */
using System;
using UnityEngine;
using Zenject;

using Assets.QuaneRio.Storages;

namespace Assets.Game.Tutorials
{
    class TutorialFlow_ManageTroop : TutorialFlow_Base
    {
        public TutorialFlow_ManageTroop()
            : base()
        { }

        [Inject]
        public void Construct(DiContainer container, ManageTroopGuidePrefabs prefabs)
        {
            // Unlike the combat flows, this resolves its guides whatever the stage, before Start's
            // IsRequired check decides whether the object survives.
            Type[] types = prefabs.GetGuideTypes();
            RegisterGuideByTypes(container, types);
        }

        public override GuideType GuideType
        {
            get { return GuideType.MainMenu; }
        }

        protected override void Initialize()
        {
        }
    }

    [Serializable]
    public class ManageTroopGuidePrefabs : BaseGuidePrefabs
    {
        public Guide_ManageTroop manageTroop;

        public override void Bind(DiContainer c)
        {
            c.Bind<Guide_ManageTroop>().FromComponentInNewPrefab(manageTroop).AsSingle();
        }
    }
}
