/*
 * Reads a food spell's duration and multiplier from the entry. Level changes neither value,
 * IsApplyable admits no actor, and the target team is the caster's own.
 */
using Assets.Game.Core;

namespace Assets.Game.Spells
{
    internal class SpellParam_Food : ISpellParameter
    {
        public int durationMilliseconds;

        private int _multiplierScaled;

        public SpellParam_Food(SpellDataEntry entry, int lv)
        {
            ModifyLevel(entry, lv);
        }

        /// <summary>
        /// Both values are scaled integers: nOptA 4000 gives 4 seconds, and nOptB 150 gives a
        /// multiplier of 1.5.
        /// </summary>
        public float DurationSeconds
        {
            get { return durationMilliseconds * 0.001f; }
        }

        public float Multiplier
        {
            get { return _multiplierScaled * 0.01f; }
        }

        public float DisplayRadius
        {
            get { return 0f; }
        }

        public Team GetTargetTeam(Team player)
        {
            return player;
        }
        public bool IsApplyable(Actor actor)
        {
            return false;
        }

        public void ModifyLevel(SpellDataEntry entry, int lv)
        {
            durationMilliseconds = entry.nOptA;
            _multiplierScaled = entry.nOptB;
        }
    }
}
