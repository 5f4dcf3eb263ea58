/*
 * Spell logic whose Execute finishes at once without doing anything, keeping only its
 * level-dependent parameters up to date.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Effects;
using Assets.Game.Main;

namespace Assets.Game.Spells
{
    class Pick : ISpellLogic
    {
        private readonly Spell spell;
        private readonly SpellDataEntry entry;
        private readonly SpellParam_Pick param;
        private readonly EffectPoolGroup poolgroup;

        public Pick(Spell spell, SpellDataEntry entry, int lv, EffectPoolGroup poolgroup)
        {
            this.param = new SpellParam_Pick(entry, lv);
            this.spell = spell;
            this.entry = entry;
            this.poolgroup = poolgroup;
            this.Reset();
        }

        public void Reset()
        {

        }

        public IEnumerator Execute()
        {
            // yield break ends the coroutine on its first step, so a caller waiting on Execute
            // resumes immediately.
            yield break;
        }

        public void SetLevel(int level)
        {
            param.ModifyLevel(this.entry, level);
        }
    }
}
