/*
 * Enumerates stage kinds: normal, challenge and boss.
 */
namespace Assets.Game.Stages
{
    public enum StageType
    {
        Normal,
        Challenge,
        Boss,
    }
}
