/*
 * Holds string constants naming localization keys used to look up text.
 */
namespace Assets.Game.DataSheets
{
    public class LocalizationKeys
    {
        public const string Manage_MaxLevel = "manage_maxLevel";
    }
}
