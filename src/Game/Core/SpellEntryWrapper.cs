/*
 * Parses a spell data row into enums. Deploy type, start mode and spell type are converted from
 * their text columns, and the hover and blink color types are chosen from the spell's name.
 */
using Assets.Game.Effects;
using Assets.Game.Spells;
using Assets.QuaneRio;
using UnityEngine;

namespace Assets.Game.Core
{
    /// <summary>
    /// SpellDataEntry wrapper
    /// </summary>
    struct SpellEntryWrapper
    {
        private readonly SpellDataEntry entry;

        public readonly DeployType deploy;
        public readonly SpellStartMode startMode;
        public readonly SpellType spellType;
        public readonly ActorColorType hoverType;
        public readonly ActorColorType blinkType;

        public SpellEntryWrapper(SpellDataEntry entry)
        {
            this.entry = entry;

            // Each text column must be non-empty; the assertion only logs, and conversion still
            // runs.
            Debug.Assert(entry.sDeployType.Length != 0, "empty deploy tytpe");
            deploy = EnumExtensions<DeployType>.ConvertEnum(entry.sDeployType);

            Debug.Assert(entry.sStart.Length != 0, "empty start type");
            startMode = EnumExtensions<SpellStartMode>.ConvertEnum(entry.sStart);

            Debug.Assert(entry.sSpellType.Length != 0, "empty spell type");
            spellType = EnumExtensions<SpellType>.ConvertEnum(entry.sSpellType);

            hoverType = GetHoverType(entry);
            blinkType = GetBlinkType(entry);
        }

        /// <summary>
        /// Only the four listed names get a hover color, and any other name gets None. "Arrows"
        /// maps to the lightning hover color.
        /// </summary>
        private static ActorColorType GetHoverType(SpellDataEntry entry)
        {
            var name = entry.sName;
            switch (name)
            {
                case "Fireball": return ActorColorType.FireballHover;
                case "Arrows": return ActorColorType.LightningHover;
                case "Rage": return ActorColorType.RageHover;
                case "Heal": return ActorColorType.HealHover;
                default: return ActorColorType.None;
            }
        }

        /// <summary>
        /// Only Rage and Heal blink; every other spell, including Fireball and Arrows, gets None.
        /// </summary>
        private static ActorColorType GetBlinkType(SpellDataEntry entry)
        {
            var name = entry.sName;
            switch (name)
            {
                case "Rage": return ActorColorType.RageBlink;
                case "Heal": return ActorColorType.HealBlink;
                default: return ActorColorType.None;
            }
        }
    }
}
