/*
 * Main-menu tutorial flow for managing spells. Its Initialize does nothing, and as a MainMenu type
 * it runs without waiting for the combat world.
 */
using System;
using UnityEngine;
using Zenject;

using Assets.QuaneRio.Storages;

namespace Assets.Game.Tutorials
{
    class TutorialFlow_ManageSpell : TutorialFlow_Base
    {
        public TutorialFlow_ManageSpell()
            : base()
        { }

        [Inject]
        public void Construct(DiContainer container, ManageSpellGuidePrefabs prefabs)
        {
            // Guides are resolved without checking IsRequired, so they are created and parented
            // even on a stage where Start then destroys this object.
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
    public class ManageSpellGuidePrefabs : BaseGuidePrefabs
    {
        public Guide_ManageSpell manageSpell;

        public override void Bind(DiContainer c)
        {
            c.Bind<Guide_ManageSpell>().FromComponentInNewPrefab(manageSpell).AsSingle();
        }
    }
}
