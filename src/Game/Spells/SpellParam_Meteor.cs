/*
 * Computes two damage tiers for a meteor: an inner circle with full level-scaled damage, and an
 * outer circle whose damages are a percentage of the inner ones. Targets living actors of the
 * opposing team. The marker shows the inner radius, while Radius reports the outer one.
 */
using System;
using Assets.Game.Core;

namespace Assets.Game.Spells
{
    [Serializable]
    public class SpellParam_Meteor : ISpellParameter
    {
        /// <summary>
        /// Immutable once built. ModifyLevel replaces both objects instead of changing them, so a
        /// reference taken earlier keeps its old values.
        /// </summary>
        [Serializable]
        public class DamageParameter
        {
            public readonly int areaDamage;
            public readonly int towerDamage;
            public readonly float splashRadius;
            public readonly float sqrSplashRadius;

            public DamageParameter(int area, int tower, float radius)
            {
                areaDamage = area;
                towerDamage = tower;
                splashRadius = radius;
                sqrSplashRadius = radius * radius;
            }
        }

        private DamageParameter _inner;
        private DamageParameter _outer;

        public SpellParam_Meteor(SpellDataEntry entry, int lv)
        {
            ModifyLevel(entry, lv);
        }

        public DamageParameter Inner
        {
            get { return _inner; }
        }

        public DamageParameter Outer
        {
            get { return _outer; }
        }

        public float Radius
        {
            get
            {
                return Outer.splashRadius;
            }
        }

        public float DisplayRadius
        {
            get { return Inner.splashRadius; }
        }

        /// <summary>
        /// Example: level-scaled damage 400, nOptA 30 and nOptB 50 give the inner tier 400 area and
        /// 120 tower damage. The outer tier takes 50 percent of each, giving 200 and 60.
        /// nInnerRadius 150 and nOuterRadius 300 give radii 1.5 and 3. The outer tower value is
        /// computed from the already truncated inner value.
        /// </summary>
        public void ModifyLevel(SpellDataEntry entry, int lv)
        {
            var splashDamageFactor = entry.nOptA * 0.01f;
            var tierDamageFactor = entry.nOptB * 0.01f;

            var upgradeFactor = entry.fUpgradeA;
            var calculator = LevelCalculatorFactory.CreateExponential(upgradeFactor);

            var baseStatus = entry.nParamA;
            var infectionDamage = calculator.CalcStatus(lv, baseStatus);

            var areaDamage = (int)infectionDamage;
            var splashDamage = (int)(splashDamageFactor * areaDamage);
            float innerRadius = entry.nInnerRadius * 0.01f;
            this._inner = new DamageParameter(areaDamage, splashDamage, innerRadius);

            var forTierArea = (int)(areaDamage * tierDamageFactor);
            var forTierSplash = (int)(splashDamage * tierDamageFactor);
            float outerRadius = entry.nOuterRadius * 0.01f;
            this._outer = new DamageParameter(forTierArea, forTierSplash, outerRadius);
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
