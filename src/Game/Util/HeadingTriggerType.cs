/*
 * Enumerates heading trigger modes: looping or one-shot.
 */
namespace Assets.Game.Util
{
    public enum HeadingTriggerType
    {
        Loop,
        OneShot
    }
}
