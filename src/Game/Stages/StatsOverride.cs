/*
 * Per-stage stat overrides that are read and written as XML. TroopStatsOverride holds per-troop
 * values, and a value of -1 means the caller's current stat is kept. StatsOverrideModel groups one
 * player tower override with an array of troop overrides, and it builds a lookup table by entity
 * type on the first troop query. StatsOverrideContainer holds one model and passes its load and
 * save to the StatsOverrideDatabase singleton using its XmlFilePath.
 */
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.Storages;
using Assets.Game.Core;
using UnityEngine;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Stages {
    using System.Xml.Serialization;
    using SS = System.SerializableAttribute;
    using XML = System.Xml.Serialization.XmlRootAttribute;
    using SerializeField = UnityEngine.SerializeField;

    [SS]
    [XML("troop-stats-override")]
    public class TroopStatsOverride {
        /// <summary>
        /// A field equal to this sentinel is not overridden, so its getter passes the caller's
        /// value through unchanged.
        /// </summary>
        public const int UseDefaultValue = -1;

        public EntityType entity;

        public int health   = -1;
        public int hitspeed = -1;
        public int damage   = -1;
        public int defense  = -1;
        public int attackRange = -1;
        public int detectRange = -1;
        public int speed = -1;

        /// <summary>
        /// For example, with health = 250, GetHealth(100) returns 250, and with health left at -1
        /// it returns 100. Any value other than -1, including 0 or another negative, replaces the
        /// current stat.
        /// </summary>
        public int GetHealth (int curr) {
            return health != UseDefaultValue ? health : curr;
        }

        public int GetHitSpeed(int curr) {
            return hitspeed != UseDefaultValue ? hitspeed : curr;
        }

        public int GetDamage(int curr) {
            return damage != UseDefaultValue ? damage : curr;
        }

        public int GetDefense(int curr) {
            return defense != UseDefaultValue ? defense : curr;
        }

        public int GetAttackRange(int curr) {
            return attackRange != UseDefaultValue ? attackRange : curr;
        }

        public int GetDetectRange(int curr) {
            return detectRange != UseDefaultValue ? detectRange : curr;
        }

        public int GetSpeed(int curr) {
            return speed != UseDefaultValue ? speed : curr;
        }
    }

    [SS]
    [XML("override-model")]
    public class StatsOverrideModel {
        public TowerStatsOverride playerTowerStatsOverride;
        public TroopStatsOverride[] troopStatsOverrides;

        /// <summary>
        /// This lookup cache is built by the first GetTroopStatsOverride call and is not rebuilt
        /// afterwards. Later changes to troopStatsOverrides are therefore not seen by lookups.
        /// </summary>
        EntityDictionary<TroopStatsOverride> troopStatsOverrideTable;

        /// <summary>
        /// The player tower override is returned only for types in PlayerTowerUnitTypeSet and only
        /// while overrideEnabled is set. Every other case yields null.
        /// </summary>
        public TowerStatsOverride GetTowerStatsOverride(EntityType t) {
            if( EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains(t) && playerTowerStatsOverride.overrideEnabled ) {
                return playerTowerStatsOverride;
            }

            return null;
        }

        /// <summary>
        /// Entries are keyed by their entity field. If two array elements share an entity, the
        /// later one wins because the indexer overwrites the earlier one.
        /// </summary>
        EntityDictionary<TroopStatsOverride> CreateTroopStatsOverrideTable() {
            var table = new EntityDictionary<TroopStatsOverride>(
                EntityDictionaryFlagExtensions.TroopFlags | EntityDictionaryFlag.Nones
            );

            // A null or empty array leaves the table empty, so every troop lookup then returns
            // null.
            if( !troopStatsOverrides.IsNullOrEmpty() ) {
                foreach( var item in troopStatsOverrides ) {
                    table[item.entity] = item;
                }
            }

            return table;
        }

        /// <summary>
        /// Returns the registered override for t, or null when t has no entry in the table.
        /// </summary>
        public TroopStatsOverride GetTroopStatsOverride(EntityType t) {
            if( troopStatsOverrideTable == null ) {
                troopStatsOverrideTable = CreateTroopStatsOverrideTable();
            }

            TroopStatsOverride ret = null;
            if( troopStatsOverrideTable.TryGetValue(t, out ret) ) return ret;

            return ret;
        }

        /// <summary>
        /// Returns a disabled tower override with every field at the sentinel. It leaves
        /// troopStatsOverrides null, which the table builder treats as having no troop overrides.
        /// </summary>
        public static StatsOverrideModel CreateDefaultValue() {
            return new StatsOverrideModel() {
                playerTowerStatsOverride = new TowerStatsOverride() {
                    health   = TroopStatsOverride.UseDefaultValue,
                    hitSpeed = TroopStatsOverride.UseDefaultValue,
                    damage   = TroopStatsOverride.UseDefaultValue,
                    defense  = TroopStatsOverride.UseDefaultValue,
                    attackRange = TroopStatsOverride.UseDefaultValue,

                    overrideEnabled = false,
                },
            };
        }
    }

    [DefineCategory("", AlwaysHideHeader = false, ForceExpand = true)]
    internal class StatsOverrideContainer : BaseContainer, IResourceScriptableObjectConnectable<StatsOverrideModel> {
        [UnityEngine.SerializeField]
        StatsOverrideModel model;

        /// <summary>
        /// For example, MakeName("Stage01") gives "Stage01_Stats".
        /// </summary>
        public static string MakeName(string name) {
            return name + "_Stats";
        }

        public StatsOverrideModel GetModel () {
            return model;
        }

        public void SetModel(StatsOverrideModel m) {
            model = m;
        }

        protected override void LoadDumpDataCommon() {
            var db = StatsOverrideDatabase.Instance;
            var me = this;

            // `this` cannot be passed by ref, so a local copy is used. Any object that Load
            // assigns through the ref lands only in that local, not in this container.
            db.Load(me.XmlFilePath, ref me);
        }

        protected override void SaveDumpDataCommon () {
            var db = StatsOverrideDatabase.Instance;
            var me = this;

            db.Save(me.XmlFilePath, me);
        }
    }

    internal class StatsOverrideDatabase: BaseStageDatabase<StatsOverrideModel, StatsOverrideContainer> {
        public  static readonly StatsOverrideDatabase Instance;

        /// <summary>
        /// Creates the single shared Instance that the container's load and save both use.
        /// </summary>
        static StatsOverrideDatabase() {
            Instance = new StatsOverrideDatabase();
        }

        public StatsOverrideDatabase() {
        }

        /// <summary>
        /// Derives the resource path from name and asks the base class's connector whether it
        /// exists.
        /// </summary>
        public bool Exists(string name) {
            var path = CreateResourcePath(name);
            return connector.Exists(path);
        }
    }
}
