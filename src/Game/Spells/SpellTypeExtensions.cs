/*
 * Enum helper type for SpellType that adds nothing to its generic base.
 */
using Assets.QuaneRio;

namespace Assets.Game.Spells
{
    public class SpellTypeExtensions : EnumExtensions<SpellType>
    {
    }

}
