/*
 * Combat tutorial flow for managing spells in combat. Construct resolves the one bound guide when
 * the stage matches, and Initialize adds nothing beyond the base class's wait for the world and
 * the player tower.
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
using Assets.QuaneRio.Storages;
using Assets.Game.UI.Cursors;

namespace Assets.Game.Tutorials
{
    class TutorialFlow_Combat : TutorialFlow_Base
    {
        public TutorialFlow_Combat()
            : base()
        { }

        [Inject]
        public void Construct(DiContainer container, CombatGuidePrefabs prefabs)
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
    public class CombatGuidePrefabs : BaseGuidePrefabs
    {
        public Guide_ManageSpellInCombat combatManageSpell;
        
        public override void Bind(DiContainer c)
        {
            // The guide becomes one shared instance per container, built from a new copy of the
            // combatManageSpell prefab.
            c.Bind<Guide_ManageSpellInCombat>().FromComponentInNewPrefab(combatManageSpell).AsSingle();
        }
    }
}
