namespace Assets.QuaneRio.M17N
{
    /// <summary>
    /// Languages the game supports. Values index per-language arrays sized by
    /// EnumExtensions&lt;LanguageType&gt;.TotalCount; slot 0 (None) holds no language.
    /// </summary>
    public enum LanguageType
    {
        None = 0,
        English = 1,
        Korean = 2,
        Spanish = 3,
        Chinese = 4,
        German = 5,
        French = 6,
        Russian = 7,
        Japanese = 8,
    }
}
