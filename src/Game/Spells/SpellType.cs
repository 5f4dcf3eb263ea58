/*
 * Enumerates the six spell kinds.
 */
namespace Assets.Game.Spells
{
    public enum SpellType
    {
        Meteor,
        AreaAttack,
        Heal,
        Food,
        Rage,
        Pick,
    }
}
