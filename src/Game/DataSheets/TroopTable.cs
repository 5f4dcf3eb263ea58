/*
 * Holds the troop data-sheet rows. The constructor passes the given loader to the EntryTable base
 * along with a new KeyConverter, which gives each row its key.
 */
using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;

namespace Assets.Game.DataSheets
{
    /// <summary>
    /// Troop rows keyed by EntityType, parsed from each row's sKey.
    /// </summary>
    [System.Serializable]
    public class TroopTable : EntryTable<EntityType, TroopDataEntry>
    {
        #region Key Converter

        public class KeyConverter : IKeyConverter<EntityType, TroopDataEntry>
        {
            public EntityType Convert(TroopDataEntry entry)
            {
                return EntityTypeExtensions.KeyToType(entry.sKey);
            }
        }
        #endregion

        #region Singleton

        /// <summary>
        /// The setter is public and there is no initialiser, so this stays null until some other
        /// code assigns a loaded table.
        /// </summary>
        public static TroopTable Instance
        {
            get;
            set;
        }

        #endregion

        public TroopTable(IAssetLoader<TroopDataEntry> loader)
            : base(loader, new KeyConverter())
        {
        }
    }
}
