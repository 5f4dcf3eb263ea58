/*
 * Lists the seven guide prefabs used by the bootcamp tutorial. Each guide type is bound in Zenject
 * to the component on a new copy of its prefab, as one shared instance per container.
 */
using System;
using UnityEngine;
using Zenject;

namespace Assets.Game.Tutorials
{
    [Serializable]
    public class BootcampGuidePrefabs : BaseGuidePrefabs
    {
        public Guide_CombatBegin      combatBegin;
        public Guide_CastSpell_Before castSpellBefore;
        public Guide_CastSpell        castSpell;
        public Guide_CastSpell_After  castSpellAfter;
        public Guide_TroopDeploy      troopDeploy;
        public Guide_TroopDeploy_After troopDeployAfter;
        public Guide_ManageTroopInCombat combatManageTroop;

        public BootcampGuidePrefabs()
            : base()
        { }

        /// <summary>
        /// Every field needs a prefab that carries the bound component. RegisterGuideByTypes
        /// resolves each field type and only asserts when the result is null, so a type with no
        /// working binding here shows up there.
        /// </summary>
        public override void Bind(DiContainer c)
        {
            c.Bind<Guide_CombatBegin>()      .FromComponentInNewPrefab(combatBegin).AsSingle();
            c.Bind<Guide_CastSpell_Before>() .FromComponentInNewPrefab(castSpellBefore).AsSingle();
            c.Bind<Guide_CastSpell>()        .FromComponentInNewPrefab(castSpell).AsSingle();
            c.Bind<Guide_CastSpell_After>()  .FromComponentInNewPrefab(castSpellAfter).AsSingle();
            c.Bind<Guide_TroopDeploy>()      .FromComponentInNewPrefab(troopDeploy).AsSingle();
            c.Bind<Guide_TroopDeploy_After>().FromComponentInNewPrefab(troopDeployAfter).AsSingle();
            c.Bind<Guide_ManageTroopInCombat>().FromComponentInNewPrefab(combatManageTroop).AsSingle();
        }
    }
}
