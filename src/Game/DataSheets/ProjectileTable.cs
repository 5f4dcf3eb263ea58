/*
 * Rows come from the given loader, and EntryTable receives KeyConverter with them, which derives
 * each row's EntityType from its sKey through EntityTypeExtensions.KeyToType.
 */
using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;

namespace Assets.Game.DataSheets
{
    /// <summary>
    /// Projectile rows keyed by EntityType, parsed from each row's sKey.
    /// </summary>
    [System.Serializable]
    public class ProjectileTable : EntryTable<EntityType, ProjectileDataEntry>
    {
        #region Key Converter

        public class KeyConverter : IKeyConverter<EntityType, ProjectileDataEntry>
        {
            public EntityType Convert(ProjectileDataEntry entry)
            {
                return EntityTypeExtensions.KeyToType(entry.sKey);
            }
        }
        #endregion

        #region Singleton

        /// <summary>
        /// An auto-property with a public setter: it stays null until some code stores a built
        /// table here.
        /// </summary>
        public static ProjectileTable Instance
        {
            get;
            set;
        }

        #endregion

        public ProjectileTable(IAssetLoader<ProjectileDataEntry> loader)
            : base(loader, new KeyConverter())
        {
        }
    }
}
