/*
 * Works like the projectile table but for spell rows: the loader supplies the rows, and
 * KeyConverter maps each sKey to an EntityType through the same KeyToType lookup.
 */
using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;

namespace Assets.Game.DataSheets
{
    /// <summary>
    /// Spell rows keyed by EntityType, parsed from each row's sKey.
    /// </summary>
    [System.Serializable]
    public class SpellTable : EntryTable<EntityType, SpellDataEntry>
    {
        #region Key Converter

        public class KeyConverter : IKeyConverter<EntityType, SpellDataEntry>
        {
            public EntityType Convert(SpellDataEntry entry)
            {
                return EntityTypeExtensions.KeyToType(entry.sKey);
            }
        }
        #endregion

        #region Singleton

        /// <summary>
        /// Null until a built table is assigned; the setter is public, so any code may replace it.
        /// </summary>
        public static SpellTable Instance
        {
            get;
            set;
        }

        #endregion

        public SpellTable(IAssetLoader<SpellDataEntry> loader)
            : base(loader, new KeyConverter())
        {
        }
    }
}
