/*
 * Defines the EntityType values and the name-based lookups built on them. NameEntityTypeTable maps
 * sheet entry names to types. EntityDataTable.Load fills it through Register, then calls
 * BuildCache and then EntityTypeExtensions.LoadAfterEntityDataTableLoaded, and both of those need
 * names that only registered entries supply. EntityTypeExtensions sorts the enum members into
 * groups by name prefix once, in its static constructor, while the melee and tower projectile
 * groups come from registered names and stay empty until that later step runs. The KeyTo methods
 * resolve strings to types by exact, prefixed and case-insensitive matching.
 */
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Decks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Game.Core
{
    /// <summary>
    /// Every kind of entity. Each category is a contiguous block [Xxx01, XxxEndOfEnum): the
    /// EndOfEnum member is the value right after the block's last member, and EntityDictionary
    /// sizes its ranges with it. Troops start at 1 (None is 0), spells at 2001
    /// (EntityTypeHolder and SpellPieceFacade rely on both). Every real member's name starts with
    /// its category name (Troop, Tower, Spell, Projectile), which EntityTypeExtensions and
    /// EntityCategoryTable read. __NONE__ is the other name of None (value 0). The runtime picks
    /// which of two names a shared value prints by a search over the sorted values, so the result
    /// depends on the order and the number of members; with these None.ToString() gives "None",
    /// which EntityCategoryTable and the name tables need.
    /// </summary>
    public enum EntityType
    {
        None = 0,
        __NONE__ = None,

        TroopBase01 = 1,
        TroopBase02,
        TroopBase03,
        TroopBase04,
        TroopBase05,
        TroopBase06,
        TroopBaseEndOfEnum,

        TroopOpponentMinion01 = 101,
        TroopOpponentMinion02,
        TroopOpponentMinion03,
        TroopOpponentMinion04,
        TroopOpponentMinionEndOfEnum,

        TroopOpponentBoss01 = 201,
        TroopOpponentBoss02,
        TroopOpponentBoss03,
        TroopOpponentBoss04,
        TroopOpponentBossEndOfEnum,

        TroopOpponentBossReal01 = 301,
        TroopOpponentBossReal02,
        TroopOpponentBossRealEndOfEnum,

        Tower01 = 1001,
        TowerEndOfEnum,

        TowerOpponent01 = 1101,
        TowerOpponent02,
        TowerOpponent03,
        TowerOpponentEndOfEnum,

        Spell01 = 2001,
        Spell02,
        Spell03,
        Spell04,
        Spell05,
        Spell06,
        SpellEndOfEnum,

        Projectile01 = 3001,
        Projectile02,
        Projectile03,
        Projectile04,
        Projectile05,
        Projectile06,
        Projectile07,
        Projectile08,
        Projectile09,
        Projectile10,
        Projectile11,
        ProjectileEndOfEnum,
    }
}

namespace Assets.Game.Core
{
    /// <summary>
    /// Name-to-type map filled while the sheet tables load; the first registration of a name wins.
    /// </summary>
    public class NameEntityTypeTable
    {
        /// <summary>
        /// Cached spell types behind the Spell_ properties; each holds None until BuildCache runs.
        /// </summary>
        private EntityType _spell_gearBoost;
        private EntityType _spell_relocate;
        private EntityType _spell_fireball;
        private EntityType _spell_lightning;
        private EntityType _spell_heal;
        private EntityType _spell_rage;

        /// <summary>
        /// Single shared instance used by Register, BuildCache, EntityDataTable and
        /// EntityTypeExtensions.
        /// </summary>
        public static readonly NameEntityTypeTable Instance = new NameEntityTypeTable();
        private readonly Dictionary<string, EntityType> table = new Dictionary<string, EntityType>();

        public NameEntityTypeTable() { }

        /// <summary>
        /// Live view of the registered names; LoadAfterEntityDataTableLoaded enumerates it, and
        /// changing the dictionary during that loop would throw InvalidOperationException.
        /// </summary>
        public Dictionary<string, EntityType>.KeyCollection Keys
        {
            get { return this.table.Keys; }
        }

        /// <summary>
        /// Returns false and keeps the earlier type when the name is already present;
        /// EntityDataTable.Load registers spells, then projectiles, then troops, so a name repeated
        /// across sheets resolves to the earliest of those.
        /// </summary>
        public bool Register(string key, EntityType val)
        {
            if (this.table.ContainsKey(key))
            {
                return false;
            }

            this.table[key] = val;
            return true;
        }

        /// <summary>
        /// Each of the six names must already be registered, otherwise the indexer throws
        /// KeyNotFoundException and the fields assigned before it keep their new values; this is
        /// why it runs after all three sheets are loaded.
        /// </summary>
        public void BuildCache()
        {
            _spell_fireball = this["Fireball"];
            _spell_lightning = this["Arrows"];

            _spell_gearBoost = this["Food"];
            _spell_relocate = this["Pick"];

            _spell_rage = this["Rage"];
            _spell_heal = this["Heal"];
        }

        /// <summary>
        /// Throws KeyNotFoundException with the missing key in the message instead of returning
        /// None, so an unregistered name fails at the lookup itself.
        /// </summary>
        public EntityType this[string key]
        {
            get
            {
                EntityType val;
                if (this.table.TryGetValue(key, out val))
                {
                    return val;
                }

                throw new KeyNotFoundException("not exist key : " + key);
            }
        }

        /// <summary>
        /// Return None until BuildCache has run.
        /// </summary>
        public EntityType Spell_GearBoost { get { return this._spell_gearBoost; } }
        public EntityType Spell_Relocate { get { return this._spell_relocate; } }

        public EntityType Spell_Fireball { get { return this._spell_fireball; } }
        public EntityType Spell_Lightning { get { return this._spell_lightning; } }
        public EntityType Spell_Heal { get { return this._spell_heal; } }
        public EntityType Spell_Rage { get { return this._spell_rage; } }
    }

    /// <summary>
    /// Groups of EntityType members. The static constructor needs only the enum;
    /// LoadAfterEntityDataTableLoaded adds the groups that depend on loaded sheet names.
    /// </summary>
    public class EntityTypeExtensions : Assets.QuaneRio.EnumExtensions<EntityType>
    {
        /// <summary>
        /// Members ending with this suffix are block end markers; the name tables and GetUnitTypes
        /// skip them so they never come back as real types.
        /// </summary>
        public const string EndOfEnumPostfix = "EndOfEnum";

        /// <summary>
        /// Exact-case and lower-case name tables for KeyToType and EntityToCategoryType; keys come
        /// from ToString of each value, so "None" is a key and "__NONE__" is not.
        /// </summary>
        static readonly Dictionary<string, EntityType> defaultStrTypeTable;
        static readonly Dictionary<string, EntityType> lowercaseStrTypeTable;

        #region EntityType arrays

        public static readonly EntityType[] TroopUnitTypes;
        public static readonly EntityType[] PlayerTroopUnitTypes;
        public static readonly EntityType[] OpponentTroopUnitTypes;
        public static readonly EntityType[] OpponentTroopBossUnitTypes;
        public static readonly EntityType[] OpponentTroopMinionUnitTypes;

        public static readonly EntityType[] TowerUnitTypes;
        public static readonly EntityType[] PlayerTowerUnitTypes;
        public static readonly EntityType[] OpponentTowerUnitTypes;

        public static readonly EntityType[] SpellUnitTypes;

        public static readonly EntityType[] ProjectileTypes;

        /// <summary>
        /// Unlike the readonly arrays, these three are assigned in LoadAfterEntityDataTableLoaded
        /// and are null until it runs.
        /// </summary>
        public static EntityType[] MeleeAttackTypes;
        public static EntityType[] TowerPlayerProjectileTypes;
        public static EntityType[] TowerOpponentProjectileTypes;

        #endregion EntityType arrays

        #region HashSets

        public static readonly HashSet<EntityType> TowerUnitTypeSet;
        public static readonly HashSet<EntityType> PlayerTowerUnitTypeSet;
        public static readonly HashSet<EntityType> OpponentTowerUnitTypeSet;

        public static readonly HashSet<EntityType> TroopUnitTypeSet;
        public static readonly HashSet<EntityType> PlayerTroopUnitTypeSet;
        public static readonly HashSet<EntityType> OpponentTroopUnitTypeSet;

        public static readonly HashSet<EntityType> OpponentTroopBossUnitTypeSet;
        public static readonly HashSet<EntityType> OpponentTroopMinionUnitTypeSet;

        public static readonly HashSet<EntityType> SpellUnitTypeSet;

        public static readonly HashSet<EntityType> ProjectileTypeSet;
        public static readonly HashSet<EntityType> MeleeAttackTypeSet;
        public static readonly HashSet<EntityType> TowerPlayerProjectileTypeSet;
        public static readonly HashSet<EntityType> TowerOpponentProjectileTypeSet;

        #endregion HashSets

        static EntityTypeExtensions()
        {
            // enum값에 대한 초기화를 한번 수행.
            Initialize();

            // GetValues lists one entry per member in ascending value order, so value 0 appears
            // twice and both copies print as None; the second copy rewrites the same key.
            var enumArray = System.Enum.GetValues(typeof(EntityType));
            defaultStrTypeTable = new Dictionary<string, EntityType>();
            lowercaseStrTypeTable = new Dictionary<string, EntityType>();
            foreach (var item in enumArray)
            {
                var itemStr = item.ToString();
                if (itemStr.EndsWith(EndOfEnumPostfix))
                {
                    continue;
                }

                defaultStrTypeTable[itemStr] = (EntityType)item;
                lowercaseStrTypeTable[itemStr.ToLower()] = (EntityType)item;
            }

            // Comparer passed to every HashSet built in this constructor.
            var c = ObralinUtils.EnumComparer<EntityType>.Instance;

            #region EntityType arrays

            // enum 이름 규칙에 따라 Unit Type / SubType 구분하여 캐싱.
            TroopUnitTypes = GetUnitTypes("Troop").ToArray();
            // Prefix matching nests the groups: "Tower" also matches TowerOpponent01 to 03, and
            // "Troop" matches every TroopOpponent member, which is why the player groups below are
            // found by subtraction.
            TowerUnitTypes = GetUnitTypes("Tower").ToArray();
            SpellUnitTypes = GetUnitTypes("Spell").ToArray();
            ProjectileTypes = GetUnitTypes("Projectile").ToArray();

            #endregion EntityType arrays

            #region HashSets

            TroopUnitTypeSet = new HashSet<EntityType>(TroopUnitTypes, c);
            TowerUnitTypeSet = new HashSet<EntityType>(TowerUnitTypes, c);
            SpellUnitTypeSet = new HashSet<EntityType>(SpellUnitTypes, c);
            ProjectileTypeSet = new HashSet<EntityType>(ProjectileTypes, c);

            #endregion HashSets

            // With the current enum, TowerOpponent yields 3 types and TroopOpponent yields 10 (4
            // minions, 4 bosses, 2 BossReal).
            OpponentTowerUnitTypes = GetUnitTypes("TowerOpponent").ToArray();
            OpponentTroopUnitTypes = GetUnitTypes("TroopOpponent").ToArray();

            OpponentTowerUnitTypeSet = new HashSet<EntityType>(OpponentTowerUnitTypes, c);
            OpponentTroopUnitTypeSet = new HashSet<EntityType>(OpponentTroopUnitTypes, c);


            // 파생
            PlayerTowerUnitTypeSet = new HashSet<EntityType>(TowerUnitTypeSet, c);
            // All towers minus opponent towers leaves Tower01 alone; the same subtraction for
            // troops leaves TroopBase01 to 06.
            PlayerTowerUnitTypeSet.ExceptWith(OpponentTowerUnitTypeSet);
            PlayerTowerUnitTypes = PlayerTowerUnitTypeSet.ToArray();

            PlayerTroopUnitTypeSet = new HashSet<EntityType>(TroopUnitTypeSet, c);
            PlayerTroopUnitTypeSet.ExceptWith(OpponentTroopUnitTypeSet);
            PlayerTroopUnitTypes = PlayerTroopUnitTypeSet.ToArray();

            #region opponent boss / minion
            {
                List<EntityType> minions = new List<EntityType>();
                foreach (var item in enumArray)
                {
                    if (item.ToString().StartsWith("TroopOpponentMinion"))
                    {
                        minions.Add((EntityType)item);
                    }
                }
                OpponentTroopMinionUnitTypes = minions.ToArray();
                OpponentTroopMinionUnitTypeSet = new HashSet<EntityType>(OpponentTroopMinionUnitTypes, c);
            }
            {
                List<EntityType> bosses = new List<EntityType>();
                foreach (var item in enumArray)
                {
                    if (item.ToString().StartsWith("TroopOpponentBoss"))
                    {
                        bosses.Add((EntityType)item);
                    }
                }
                OpponentTroopBossUnitTypes = bosses.ToArray();
                OpponentTroopBossUnitTypeSet = new HashSet<EntityType>(OpponentTroopBossUnitTypes, c);
            }
            #endregion opponent boss / minion

            // Checks that the player and opponent groups split each category exactly: 4 = 1 + 3
            // towers and 16 = 6 + 10 troops with the current enum.
            Debug.Assert(TowerUnitTypes.Length == PlayerTowerUnitTypes.Length + OpponentTowerUnitTypes.Length);
            Debug.Assert(TroopUnitTypes.Length == PlayerTroopUnitTypes.Length + OpponentTroopUnitTypes.Length);

            #region MeleeAttack / TowerProjectile

            // Created empty here and filled only by LoadAfterEntityDataTableLoaded, so
            // IsMeleeAttackType is false for every type until the sheets are loaded.
            MeleeAttackTypeSet = new HashSet<EntityType>(c);
            TowerPlayerProjectileTypeSet = new HashSet<EntityType>(c);
            TowerOpponentProjectileTypeSet = new HashSet<EntityType>(c);

            #endregion MeleeAttack / TowerProjectile
        }

        /// <summary>
        /// Must run after the sheet entries are registered in NameEntityTypeTable, as
        /// EntityDataTable.Load does. Groups are picked by the registered entry name's prefix, not
        /// by the enum name. Each call rebuilds the arrays, while the sets only gain members.
        /// </summary>
        public static void LoadAfterEntityDataTableLoaded()
        {
            var comparer = ObralinUtils.EnumComparer<EntityType>.Instance;
            var nameTable = NameEntityTypeTable.Instance;

            List<EntityType> meleeTypeList = new List<EntityType>();
            List<EntityType> playerProjectileTypeList = new List<EntityType>();
            List<EntityType> opponentProjectileTypeList = new List<EntityType>();

            // The three prefixes cannot both match one name, so each name joins at most one group.
            foreach (var key in nameTable.Keys)
            {
                if (key.StartsWith("MeleeAttack"))
                {
                    var type = nameTable[key];
                    meleeTypeList.Add(type);
                }

                if (key.StartsWith("TowerPlayer"))
                {
                    var type = nameTable[key];
                    playerProjectileTypeList.Add(type);
                }

                if (key.StartsWith("TowerOpponent"))
                {
                    var type = nameTable[key];
                    opponentProjectileTypeList.Add(type);
                }
            }
            MeleeAttackTypes = meleeTypeList.ToArray();
            TowerPlayerProjectileTypes = playerProjectileTypeList.ToArray();
            TowerOpponentProjectileTypes = opponentProjectileTypeList.ToArray();

            foreach (var type in EntityTypeExtensions.MeleeAttackTypes)
            {
                EntityTypeExtensions.MeleeAttackTypeSet.Add(type);
            }

            foreach (var type in EntityTypeExtensions.TowerPlayerProjectileTypes)
            {
                EntityTypeExtensions.TowerPlayerProjectileTypeSet.Add(type);
            }

            foreach (var type in EntityTypeExtensions.TowerOpponentProjectileTypes)
            {
                EntityTypeExtensions.TowerOpponentProjectileTypeSet.Add(type);
            }
        }

        /// <summary>
        /// Collects every non-marker member whose printed name starts with prefix, in ascending
        /// value order; "TowerOpponent" yields TowerOpponent01, 02 and 03 and skips
        /// TowerOpponentEndOfEnum.
        /// </summary>
        static List<EntityType> GetUnitTypes(string prefix)
        {
            var enumArray = System.Enum.GetValues(typeof(EntityType));

            var types = new List<EntityType>();
            foreach (var item in enumArray)
            {
                var itemStr = item.ToString();
                if (itemStr.EndsWith(EndOfEnumPostfix))
                {
                    continue;
                }
                if (itemStr.StartsWith(prefix))
                {
                    types.Add((EntityType)item);
                }
            }

            return types;
        }

        /// <summary>
        /// Reads the set filled by LoadAfterEntityDataTableLoaded;
        /// EntityDataTable.ApplyTroopDeployPointRadius uses it to choose between one radius and
        /// two.
        /// </summary>
        public static bool IsMeleeAttackType(EntityType ent)
        {
            return MeleeAttackTypeSet.Contains(ent);
        }

        /// <summary>
        /// Tries the exact name, then the lower-cased name, so "spell02" resolves to Spell02; an
        /// unknown name gives None because a failed TryGetValue leaves retType at its default. A
        /// null name throws from the dictionary lookup.
        /// </summary>
        public static EntityType KeyToType(string name)
        {
            EntityType retType = EntityType.None;

            if (defaultStrTypeTable.TryGetValue(name, out retType))
            {
                return retType;
            }

            if (lowercaseStrTypeTable.TryGetValue(name.ToLower(), out retType))
            {
                return retType;
            }

            return retType;
        }

        /// <summary>
        /// These four differ only in the prefix they pass to EntityToCategoryType.
        /// </summary>
        public static EntityType KeyToTower(string key)
        {
            return EntityToCategoryType(key, "Tower");
        }

        public static EntityType KeyToProjectile(string key)
        {
            return EntityToCategoryType(key, "Projectile");
        }

        public static EntityType KeyToTroop(string key)
        {
            return EntityToCategoryType(key, "Troop");
        }

        public static EntityType KeyToSpell(string key)
        {
            return EntityToCategoryType(key, "Spell");
        }

        /// <summary>
        /// Lookup order is exact key, prefix plus key, lower-cased key, then lower-cased prefix
        /// plus key. KeyToTroop("Base01") misses the first try and matches "TroopBase01", and
        /// KeyToSpell("spell01") matches on the third try. An exact full name wins before the
        /// prefix is added, so a full name from another category comes back unchanged. An empty key
        /// returns None at once.
        /// </summary>
        static EntityType EntityToCategoryType(string key, string prefix)
        {
            //Empty value
            if (key == string.Empty)
                return EntityType.None;

            EntityType retType = EntityType.None;
            if (defaultStrTypeTable.TryGetValue(key, out retType))
            {
                return retType;
            }

            var keyWithPrefix = prefix + key;

            if (defaultStrTypeTable.TryGetValue(keyWithPrefix, out retType))
            {
                return retType;
            }

            if (lowercaseStrTypeTable.TryGetValue(key.ToLower(), out retType))
            {
                return retType;
            }

            if (lowercaseStrTypeTable.TryGetValue(keyWithPrefix.ToLower(), out retType))
            {
                return retType;
            }

            return EntityType.None;
        }
    }
}
