/*
 * Turns a heal entry into an amount per fixed 0.1 second tick. The heal covers living troops of
 * the caster's own team inside the basic radius.
 */
using System;
using Assets.Game.Core;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellParam_Heal : ISpellParameter
    {
        public float skillDuration;
        public float healDuration;
        public int healAmount;
        public float radius;

        public SpellParam_Heal(SpellDataEntry entry, int lv)
        {
            ModifyLevel(entry, lv);
        }

        public float DisplayRadius
        {
            get { return radius; }
        }

        /// <summary>
        /// Spreads the total amount evenly over the skill duration. Example: nParamA -500 and nOptA
        /// 2000 give 2 seconds, -250 per second and -25 per tick, and the assert requires the
        /// result to be negative. nOptA 0 makes the division by zero. Level is not used.
        /// </summary>
        public void ModifyLevel(SpellDataEntry entry, int lv)
        {
            // 내부값은 초
            // 엔트리값은 밀리세컨드
            var healAmount = entry.nParamA;
            skillDuration = entry.nOptA * 0.001f;
            healDuration = 0.1f;

            var healPerSeconds = healAmount / skillDuration;

            this.healAmount = (int)(healPerSeconds * healDuration);
            Debug.Assert(this.healAmount < 0, "음수 데미지를 힐로 취급");

            radius = SpellParameterHelper.GetBasicRadius(entry);
        }

        public bool IsApplyable(Actor actor)
        {
            if (!actor.Alive)
            {
                return false;
            }

            if (actor.Category != EntityCategory.Troop)
            {
                return false;
            }

            return true;
        }

        public Team GetTargetTeam(Team player)
        {
            return player;
        }
    }
}
