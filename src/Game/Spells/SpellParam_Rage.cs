/*
 * Turns a spell data row and a level into a rage spell's duration, speed, damage and hit-speed
 * multipliers and its display radius, and decides which actors it can affect. The constructor only
 * delegates to ModifyLevel, so calling ModifyLevel again re-derives every value from a new row or
 * level.
 */
using Assets.QuaneRio.MathLib;
using System;
using UnityEngine;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellParam_Rage : ISpellParameter
    {
        public int skillDurationMilliseconds;
        private float speedScaled       ;
        private float damageScaled      ;
        private float hitspeedScaled    ;
        public float splashRadius ;

        public SpellParam_Rage(SpellDataEntry entry, int lv)
        {
            ModifyLevel(entry, lv);
        }

        public float SkillDurationSeconds { get { return skillDurationMilliseconds * 0.001f; } }
        public float SpeedRatio { get { return speedScaled; } }
        public float DamageRatio { get { return damageScaled; } }
        public float HitSpeedRatio { get { return hitspeedScaled; } }
        public float DisplayRadius { get { return splashRadius; } }

        public void ModifyLevel(SpellDataEntry entry, int lv)
        {
            // nOptA is read as milliseconds; SkillDurationSeconds multiplies by 0.001, so 5000
            // becomes 5 seconds.
            skillDurationMilliseconds = entry.nOptA;

            // Option values are percentages, so 30 becomes 0.3.
            float speedBonus = entry.nOptB * 0.01f;
            float damageBonus = entry.nOptC * 0.01f;
            float hitspeedBonus = entry.nOptD * 0.01f;
            int nLvOff = lv - 1;

            // Each level above 1 multiplies the bonus by 1.1. Level 1 gives 1.1^0 = 1, and level 3
            // with a bonus of 30 gives 1.21 * 0.3 = 0.363.
            speedScaled     = Mathf.Pow(1.1f, nLvOff) * speedBonus;
            damageScaled    = Mathf.Pow(1.1f, nLvOff) * damageBonus;
            hitspeedScaled  = Mathf.Pow(1.1f, nLvOff) * hitspeedBonus;

            splashRadius = SpellParameterHelper.GetBasicRadius(entry);
        }

        /// <summary>
        /// Only living actors in the troop category qualify.
        /// </summary>
        public bool IsApplyable(Core.Actor actor)
        {
            if (!actor.Alive) { return false; }
            if (actor.Category != Core.EntityCategory.Troop) { return false; }

            return true;
        }

        /// <summary>
        /// Aims at the caster's own team.
        /// </summary>
        public Core.Team GetTargetTeam(Core.Team player) { return player; }
    }
}
