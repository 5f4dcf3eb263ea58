namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// The VR platform the game runs on.
    /// </summary>
    public enum PlatformType
    {
        UnknownPC,
        UnknownMobile,
        HtcVive,
        OculusRift,
        GearVR,
        Daydream,
    }
}
