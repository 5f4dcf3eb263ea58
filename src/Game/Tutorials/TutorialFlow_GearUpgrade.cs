/*
 * Combat tutorial flow for gear upgrades. Construct resolves the gear guides when the stage
 * matches, and once the world and player tower exist, Initialize turns off the gear-upgrade input
 * strategy. The prefab set binds three guide types, each as one shared instance built from its own
 * prefab.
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
    class TutorialFlow_GearUpgrade : TutorialFlow_Base
    {
        public TutorialFlow_GearUpgrade()
            : base()
        { }

        [Inject]
        public void Construct(DiContainer container, GearUpgradeGuidePrefabs prefabs)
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
            // Only the UpgradeGear controller is disabled here; all other combat input is left as
            // it was.
            CombatInputController.UpgradeGear.SetEnableStrategy(false);
        }
    }

    [Serializable]
    public class GearUpgradeGuidePrefabs : BaseGuidePrefabs
    {
        public Guide_GearOpen gearOpen;
        public Guide_GearUpgrade gearUpgrade;
        public Guide_GearUpgrade_After gearUpgradeAfter;

        public override void Bind(DiContainer c)
        {
            c.Bind<Guide_GearOpen>().FromComponentInNewPrefab(gearOpen).AsSingle();
            c.Bind<Guide_GearUpgrade>().FromComponentInNewPrefab(gearUpgrade).AsSingle();
            c.Bind<Guide_GearUpgrade_After>().FromComponentInNewPrefab(gearUpgradeAfter).AsSingle();
        }
    }
}
