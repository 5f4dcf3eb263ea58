/*
 * Declares spell settings: level adjustment from a data entry, the target team derived from the
 * player's team, a check of whether an actor is eligible, and a display radius.
 */
using UnityEngine;
using Assets.Game.Core;

namespace Assets.Game.Spells
{
    public interface ISpellParameter
    {
        void ModifyLevel(SpellDataEntry entry, int lv);
        Team GetTargetTeam(Team player);
        bool IsApplyable(Actor actor);

        float DisplayRadius
        {
            get;
        }
    }
}
