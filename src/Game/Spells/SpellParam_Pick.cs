/*
 * Stores the pick spell's entry and level without deriving any values. It shows no radius,
 * IsApplyable admits no actor, and it targets the caster's own team.
 */
using System;
using Assets.Game.Core;

namespace Assets.Game.Spells
{
    [Serializable]
    public class SpellParam_Pick : ISpellParameter
    {
        private SpellDataEntry entry;
        private int level;

        public SpellParam_Pick(SpellDataEntry entry, int level)
        {
            ModifyLevel(entry, level);
        }

        public float DisplayRadius
        {
            get { return 0f; }
        }

        public void ModifyLevel(SpellDataEntry entry, int lv)
        {
            this.entry = entry;
            level = lv;
        }

        public bool IsApplyable(Actor actor)
        {
            return false;
        }

        public Team GetTargetTeam(Team player)
        {
            return player;
        }
    }
}
