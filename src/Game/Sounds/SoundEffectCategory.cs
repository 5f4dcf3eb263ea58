/*
 * Enumerates two sound effect categories, UI and Mono.
 */
namespace Assets.Game.Sounds
{
    public enum SoundEffectCategory
    {
        UI,
        Mono,
    }
}
