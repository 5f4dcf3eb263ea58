/*
 * Enumerates crane guide states: hidden, troop deploy valid or invalid, and relocate.
 */
namespace Assets.Game.UI.Cursors
{
    public enum CraneGuideMode
    {
        Hide,
        TroopDeployAvailable,
        TroopDeployInvalid,
        Relocate,
    }
}
