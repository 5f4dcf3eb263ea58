/*
 * Computes area-attack damage and radius from a table entry and level. The spell targets living
 * actors of the opposing team.
 */
using System;
using Assets.Game.Core;

namespace Assets.Game.Spells
{
    [Serializable]
    public class SpellParam_AreaAttack : ISpellParameter
    {
        public int areaDamage;
        public int towerDamage;
        public float splashRadius;
        public float sqrSplashRadius;

        public SpellParam_AreaAttack(SpellDataEntry entry, int lv)
        {
            ModifyLevel(entry, lv);
        }

        public float DisplayRadius
        {
            get { return splashRadius; }
        }

        /// <summary>
        /// Area damage grows with level through an exponential calculator built on fUpgradeA. Tower
        /// damage is nOptA percent of area damage, truncated: area damage 200 and nOptA 35 give
        /// tower damage 70. sqrSplashRadius is recomputed together with splashRadius.
        /// </summary>
        public void ModifyLevel(SpellDataEntry entry, int lv)
        {
            var upgradeFactor = entry.fUpgradeA;
            var calculator = LevelCalculatorFactory.CreateExponential(upgradeFactor);

            var splashFactor = entry.nOptA * 0.01f;
            var baseStatus = entry.nParamA;

            var areaDamage = calculator.CalcStatus(lv, baseStatus);

            this.areaDamage = areaDamage;
            towerDamage = (int)(areaDamage * splashFactor);
            splashRadius = SpellParameterHelper.GetBasicRadius(entry);
            sqrSplashRadius = splashRadius * splashRadius;
        }

        public bool IsApplyable(Actor actor)
        {
            if (!actor.Alive)
            {
                return false;
            }

            return true;
        }

        public Team GetTargetTeam(Team player)
        {
            return player.OtherTeam();
        }
    }
}
