/*
 * Enumerates background music tracks, with None as the zero default.
 */
namespace Assets.Game.Sounds
{
    public enum MusicType
    {
        None,
        Title,
        Manage,
        Combat,
        Boss,
    }
}
