// If there is clash of different types with the same name,
// it's no problem to reference both by fully qualified name..
// which is namespaceName + typeName.

using Assets.QuaneRio.M17N;
using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;

// There's no naming conflict w/ types in default namespace,
// but it's considered as a good practice to give a type a unique namespace.
namespace Assets.Game.DataSheets
{
    /// <summary>
    /// Entry table keyed by each entry's sKey, plus fixed maps from entity types to their name and
    /// description keys.
    /// </summary>
    [System.Serializable]
    internal class LocalizationTable : EntryTable<string, MultiLanguageDataEntry>
    {
        /// <summary>
        /// Only code within the assembly can assign this, and lookups through it need it assigned
        /// first.
        /// </summary>
        public static LocalizationTable Instance { get; internal set; }

        /// <summary>
        /// Passed to the base table so each loaded entry is indexed under its sKey field.
        /// </summary>
        private class KeyConverter : IKeyConverter<string, MultiLanguageDataEntry>
        {
            public string Convert( MultiLanguageDataEntry entry )
            {
                return entry.sKey;
            }
        }

        /// <summary>
        /// These hold keys, not text: GetEntityName and GetEntityDesc pass them through Get for the
        /// current language.
        /// </summary>
        readonly EntityDictionary<string> entityNameTable;
        readonly EntityDictionary<string> entityDescTable;

        /// <summary>
        /// Get refills this one instance on each successful lookup, so its contents belong to the
        /// last key found.
        /// </summary>
        readonly MultiLanguageString multistr_cache = new MultiLanguageString();

        public LocalizationTable( IAssetLoader<MultiLanguageDataEntry> loader )
            : base( loader, new KeyConverter() )
        {
            this.entityNameTable = new EntityDictionary<string>
            {
                [EntityType.None] = "name_none",

                [EntityType.Tower01] = "name_tank",

                [EntityType.TroopBase01] = "name_rascal",
                [EntityType.TroopBase02] = "name_wimbledon",
                [EntityType.TroopBase03] = "name_vbot",
                [EntityType.TroopBase04] = "name_hammerkart",
                [EntityType.TroopBase05] = "name_bomber",
                [EntityType.TroopBase06] = "name_masterli",

                [EntityType.Spell01] = "name_fireball",
                [EntityType.Spell02] = "name_lightning",
                [EntityType.Spell03] = "name_relocate",
                [EntityType.Spell04] = "name_gearboost",
                [EntityType.Spell05] = "name_rage",
                [EntityType.Spell06] = "name_heal",
            };

            this.entityDescTable = new EntityDictionary<string>
            {
                [EntityType.None] = "name_none",

                [EntityType.Tower01] = "unit_desc_tank",

                [EntityType.TroopBase01] = "unit_desc_rascal",
                [EntityType.TroopBase02] = "unit_desc_wimbledon",
                [EntityType.TroopBase03] = "unit_desc_vbot",
                [EntityType.TroopBase04] = "unit_desc_hammerkart",
                [EntityType.TroopBase05] = "unit_desc_bomber",
                [EntityType.TroopBase06] = "unit_desc_masterli",

                [EntityType.Spell01] = "skill_desc_fireball",
                [EntityType.Spell02] = "skill_desc_lightning",
                [EntityType.Spell03] = "skill_desc_relocate",
                [EntityType.Spell04] = "skill_desc_gearboost",
                [EntityType.Spell05] = "skill_desc_rage",
                [EntityType.Spell06] = "skill_desc_heal",
            };
        }
        /// <summary>
        /// Builds a fresh MultiLanguageString separate from the cache used by Get, so callers may
        /// keep it across later lookups.
        /// </summary>
        public MultiLanguageString GetMultiLang( string key )
        {
            try
            {
                var entry = this[ key ];
                var ret = new MultiLanguageString();
                ret.Fill( entry );
                return ret;
            }
            catch( System.Collections.Generic.KeyNotFoundException )
            {
                // For a missing key only the English slot is set; for example, key "foo" yields
                // "[foo-NOT-EXIST]", so the gap shows as text instead of an exception.
                return new MultiLanguageString() {
                    [ LanguageType.English ] = string.Format( "[{0}-NOT-EXIST]", key )
                };
            }
        }
        /// <summary>
        /// This function uses a single instance of cache for the lookup.
        /// The returned string value is copied out, so you can rely on it.
        /// </summary>
        public string Get( string key )
        {
            try
            {
                var entry = this[ key ];
                // The language is read on every call, so changing LanguageSelector.Current affects
                // the next lookup without reloading the table.
                var lang = LanguageSelector.Current;

                multistr_cache.Fill( entry );

                return multistr_cache[ lang ];
            }
            catch( System.Collections.Generic.KeyNotFoundException )
            {
                // This is the same placeholder as GetMultiLang, but as plain text in every
                // language.
                return string.Format( "[{0}-NOT-EXIST]", key );
            }
        }


        /// <summary>
        /// Looks up the text in the current language and then uses it as a composite format string;
        /// for example, text "Lv {0}" with args {5} gives "Lv 5".
        /// </summary>
        public string Get( string key, params object[] args )
        {
            var original = Get( key );
            // A missing-key placeholder has no format items unless the key contains braces, so
            // args are then ignored.
            return string.Format( original, args );
        }

        public string GetEntityName( EntityType t )
        {
            return Get( GetEntityNameKey( t ) );
        }

        /// <summary>
        /// Returns the raw key without resolving it; GetEntityName resolves it through Get.
        /// </summary>
        public string GetEntityNameKey( EntityType t )
        {
            return entityNameTable[t];
        }

        /// <summary>
        /// Goes through Get, so the shared cache and the missing-key placeholder apply here too.
        /// </summary>
        public string GetEntityDesc( EntityType t )
        {
            return Get( GetEntityDescKey( t ) );
        }

        public string GetEntityDescKey( EntityType t )
        {
            return entityDescTable[t];
        }
    }
}
