/*
 * Builds the parameter object for a spell type from its entity data row. It also converts a row's
 * inner radius into world units for the parameter classes.
 */
using Assets.QuaneRio.Utils;
using UnityEngine;

namespace Assets.Game.Spells
{
    class SpellParameterHelper
    {
        /// <summary>
        /// Compares the type against the name table's spell entries in order, and Fireball and
        /// Lightning share the area-attack parameters. Any other type trips the assert and null is
        /// returned, so callers must handle null.
        /// </summary>
        public static ISpellParameter CreateParameter(Core.EntityType type,int level)
        {
            var entry = Core.EntityDataTable.Instance.GetSpell(type);
            var spellType = Core.NameEntityTypeTable.Instance;

                 if (type == spellType.Spell_Fireball    ) { return new SpellParam_AreaAttack(entry, level); }
            else if (type == spellType.Spell_Lightning   ) { return new SpellParam_AreaAttack(entry, level); }
            else if (type == spellType.Spell_Relocate    ) { return new SpellParam_Pick(entry, level); }
            else if (type == spellType.Spell_GearBoost   ) { return new SpellParam_Food(entry, level); }
            else if (type == spellType.Spell_Rage        ) { return new SpellParam_Rage(entry, level); }
            else if (type == spellType.Spell_Heal        ) { return new SpellParam_Heal(entry, level); }


            Debug.Assert(false, "do not reach");
            return null;
        }

        public static float GetBasicRadius(SpellDataEntry entry)
        {
            // worldscale和innerradius相乘 可以得到真实的radius
            float worldScale = SceneScale.WorldScale;
            const float centimetre = 0.01f;
            // nInnerRadius is in centimetres, so 250 becomes 2.5, which is then scaled by
            // WorldScale; a scale of 2 gives 5.
            float worldRadius = entry.nInnerRadius * centimetre;
            float realRadius = worldRadius * worldScale;

            return realRadius;
        }

    }
}
