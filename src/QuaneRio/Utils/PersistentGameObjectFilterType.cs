namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// Which root objects PersistentGameObjectRegister keeps across scene loads.
    /// </summary>
    public enum PersistentGameObjectFilterType
    {
        NoFilter,
        IgnoreName,
    }
}
