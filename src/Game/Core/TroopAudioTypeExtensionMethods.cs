namespace Assets.Game.Core
{
    /// <summary>
    /// Instance-syntax form (audio.IsMovingLoop()) of TroopAudioTypeExtensions.IsMovingLoop.
    /// </summary>
    internal static class TroopAudioTypeExtensionMethods
    {
        public static bool IsMovingLoop(this TroopAudioType t)
        {
            return TroopAudioTypeExtensions.IsMovingLoop(t);
        }
    }
}
