namespace Assets.QuaneRio.M17N
{
    /// <summary>
    /// Which font set a localized text uses.
    /// </summary>
    public enum FontAssetType
    {
        Normal,
        EntityName,
    }
}
