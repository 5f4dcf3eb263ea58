/*
 * Enumerates stage backgrounds: basic, castle and volcano.
 */
namespace Assets.Game.Stages
{
    public enum BackgroundType
    {
        Basic,
        Castle,
        Volcano,

    }


}
