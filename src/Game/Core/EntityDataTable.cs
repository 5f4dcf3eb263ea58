using Assets.QuaneRio;
using Assets.Game.DataSheets;
using Assets.Game.Decks.DeployRegion;
using Vexe.Runtime.Extensions;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Game.Core
{
    /// <summary>
    /// Maps each EntityType to its sheet entry in three fixed-size tables (troops, projectiles,
    /// spells) and answers related queries such as projectile lookups and deploy radii.
    /// </summary>
    public class EntityDataTable
    {
        //전역적인 싱글톤 객체
        public static EntityDataTable Instance { get; private set; }

        //타입 - 데이터를 매핑시켜주는 해시테이블(딕셔너리)입니다.
        static readonly EntityDictionary<TroopDataEntry> troops;
        static readonly EntityDictionary<ProjectileDataEntry> projectiles;
        static readonly EntityDictionary<SpellDataEntry> spells;

        /// <summary>
        /// 싱글톤 객체 및 내부의 해시테이블에 대한 초기화를 진행합니다.
        /// </summary>
        static EntityDataTable()
        {
            // Read-only arrays handed out by GetRelatedProjectileTypes. The one-element array is
            // shared by every call that returns a single type.
            emptyEntityListCache = new EntityType[0];
            oneEntityListCache = new EntityType[1];

            Instance = new EntityDataTable();

            // The troop table covers player troops and every opponent troop range. Storing any
            // other key, including a tower, throws.
            troops = new EntityDictionary<TroopDataEntry>(EntityDictionaryFlagExtensions.TroopFlags);
            projectiles = new EntityDictionary<ProjectileDataEntry>(EntityDictionaryFlag.Projectiles);
            spells = new EntityDictionary<SpellDataEntry>(EntityDictionaryFlag.Spells);
        }

        private EntityDataTable() { }

        /// <summary>
        /// 전역적으로 참조할 수 있는 싱글톤 객체인 Instance에 대해
        /// 각 해시테이블을 로드합니다.
        /// </summary>
        public static void Load()
        {
            // All three sheets must be registered in the name table before BuildCache and the
            // melee/tower scan run, because those look names up. A name that appears in more than
            // one sheet keeps the first type registered, so this order lets spells win over
            // projectiles, and projectiles over troops.
            LoadSpell();
            LoadProjectile();
            LoadTroop();
			
			//테이블 로드
            NameEntityTypeTable.Instance.BuildCache();
            // Must follow the loads, since the melee and tower projectile sets are built from the
            // names registered above.
            EntityTypeExtensions.LoadAfterEntityDataTableLoaded();

            // Runs last, so the accessors see fully loaded tables.
            Entities.EntityEntryAccessorFactory.Initialize(Instance);
        }

        /// <summary>
        /// troops 테이블을 Reset하고 다시 로드하는 메소드
        /// </summary>
        public static void LoadTroop()
        {
            Debug.Assert(TroopTable.Instance != null);
            // Clearing empties only this table. Names registered by an earlier load stay in the
            // name table, and Register keeps their first mapping.
            troops.Clear();
            LoadEntries<TroopDataEntry>(Assets.Game.DataSheets.TroopTable.Instance.Items, troops);
        }

        /// <summary>
        /// projectiles 테이블을 Reset하고 다시 로드하는 메소드
        /// </summary>
        public static void LoadProjectile()
        {
            Debug.Assert(ProjectileTable.Instance != null);
            projectiles.Clear();
            LoadEntries<ProjectileDataEntry>(Assets.Game.DataSheets.ProjectileTable.Instance.Items, projectiles);
        }

        /// <summary>
        /// spells 테이블을 Reset하고 다시 로드하는 메소드
        /// </summary>
        public static void LoadSpell()
        {
            Debug.Assert(SpellTable.Instance != null);
            spells.Clear();
            LoadEntries<SpellDataEntry>(Assets.Game.DataSheets.SpellTable.Instance.Items, spells);
        }

        /// <summary>
        /// EntityType을 key로, Entry를 value로 가지는 해시테이블에 
        /// 파라미터로 전달된 data에 있는 엔트리 데이터 모두를 넣어두는 메소드
        /// </summary>
        /// <typeparam name="Entry">해시테이블의 value로 지정될 데이터 Entry 타입</typeparam>
        /// <param name="data">EntityType을 key로, Entry를 value로 가지는 해시테이블</param>
        /// <param name="table">해시테이블의 Reset 이후 새로운 데이터가 로드될 대상</param>
        static void LoadEntries<Entry>(System.Collections.Generic.IEnumerable<KeyValuePair<EntityType, Entry>> data, EntityDictionary<Entry> table)
            where Entry : GSheetDataEntry
        {
            // The generic Entry type selects the category, which in turn picks the name getter
            // used for registration.
            System.Tuple<System.Type, EntityCategory>[] entityPairList = new System.Tuple<System.Type, EntityCategory>[]
            {
                new System.Tuple<System.Type, EntityCategory>(typeof(TroopDataEntry), EntityCategory.Troop),
                new System.Tuple<System.Type, EntityCategory>(typeof(ProjectileDataEntry), EntityCategory.Projectile),
                new System.Tuple<System.Type, EntityCategory>(typeof(SpellDataEntry), EntityCategory.Spell),
            };

            EntityCategory category = EntityCategory.None;
            foreach (var pair in entityPairList)
            {
                if (pair.Item1 == typeof(Entry))
                {
                    category = pair.Item2;
                    break;
                }
            }

            // Any Entry type outside the three pairs above leaves the category as None.
            Debug.Assert(category != EntityCategory.None, "invalid entry type : {0}", typeof(Entry));

            foreach (var d in data)
            {
                // Storing a key outside this table's ranges throws. If a key repeats, the later
                // row overwrites the earlier one.
                table[d.Key] = d.Value;
                var name = GetEntryName(d.Value, category);

                // The name is registered only the first time it is seen; later duplicates are
                // ignored without an error.
                NameEntityTypeTable.Instance.Register(name, d.Key);
            }
        }

        /// <summary>
        /// Casts the boxed entry back to its sheet type and returns its sName.
        /// </summary>
        static string GetEntryName(object entry, EntityCategory category)
        {
            switch (category)
            {
                case EntityCategory.Troop: return GetName((TroopDataEntry)System.Convert.ChangeType(entry, typeof(TroopDataEntry)));
                case EntityCategory.Projectile: return GetName((ProjectileDataEntry)System.Convert.ChangeType(entry, typeof(ProjectileDataEntry)));
                case EntityCategory.Spell: return GetName((SpellDataEntry)System.Convert.ChangeType(entry, typeof(SpellDataEntry)));
                default:
                    Debug.Assert(false, "do not reach");
                    return string.Empty;
            }
        }

        static string GetName(TroopDataEntry e) { return e.sName; }
        static string GetName(ProjectileDataEntry e) { return e.sName; }
        static string GetName(SpellDataEntry e) { return e.sName; }

        #region get entry

        /// <summary>
        /// 지정된 EntityType에 매핑되는 TroopDataEntry를 troops 테이블로 부터
        /// 꺼내어 반환합니다.
        /// </summary>
        /// <param name="t">실제 유닛의 타입을 나타내는 EntityType</param>
        /// <returns>데이터 테이블의 데이터 엔트리</returns>
        public TroopDataEntry GetTroop(EntityType t)
        {
            // Returns null, after logging, when no troop row was loaded for t.
            return this.GetEntry<TroopDataEntry>(t, troops);
        }

        /// <summary>
        /// 지정된 EntityType에 매핑되는 ProjectileDataEntry를 projectiles 
        /// 테이블로 부터 꺼내어 반환합니다.
        /// </summary>
        /// <param name="t">실제 유닛의 타입을 나타내는 EntityType</param>
        /// <returns>데이터 테이블의 데이터 엔트리</returns>
        public ProjectileDataEntry GetProjectile(EntityType t)
        {
            return this.GetEntry<ProjectileDataEntry>(t, projectiles);
        }

        /// <summary>
        /// 지정된 EntityType에 매핑되는 SpellDataEntry를 spells 테이블로 
        /// 부터 꺼내어 반환합니다.
        /// </summary>
        /// <param name="t">실제 유닛의 타입을 나타내는 EntityType</param>
        /// <returns>데이터 테이블의 데이터 엔트리</returns>
        public SpellDataEntry GetSpell(EntityType t)
        {
            return this.GetEntry<SpellDataEntry>(t, spells);
        }

        /// <summary>
        /// 파라미터로 전달된 EntityType에 매핑되는 데이터 엔트리가 
        /// 어떠한 테이블에라도 1개 이상 존재하는 여부를 반환합니다.
        /// </summary>
        /// <param name="t">실제 유닛의 타입을 나타내는 EntityType</param>
        /// <returns>T가 어떠한 테이블에라도 하나 이상 존재하면 true, 
        /// 하나도 존재하지 않으면 false</returns>
        public bool Exists(EntityType t)
        {
            // ContainsKey reports range membership only. This returns true for any type inside a
            // configured range, even if no row was stored for it.
            return troops.ContainsKey(t) || projectiles.ContainsKey(t) || spells.ContainsKey(t);
        }

        /// <summary>
        /// A missing or unsaved key is logged and yields default(EntryType) instead of throwing.
        /// </summary>
        EntryType GetEntry<EntryType>(EntityType key, EntityDictionary<EntryType> dict)
        {
            EntryType e;
            if (dict.TryGetValue(key, out e))
            {
                return e;
            }
            Debug.LogFormat("{0} is not defined in entity data table entries", key.ToString());
            return default(EntryType);
        }
        #endregion

        /// <summary>
        /// 유닛 타입에 해당하는 유닛이 가지고 있는 투사체를 반환합니다.
        /// 생성될 수 있는 상대 탑이 3타입이므로 상대 탑의 경우 OR조건의 투사체 
        /// 유닛타입을 반환합니다.
        /// </summary>
        /// <param name="entType">실제 유닛의 타입을 나타내는 EntityType</param>
        /// <returns>투사체 유닛타입</returns>
        public EntityType[] GetRelatedProjectileTypes(EntityType entType)
        {
            NameEntityTypeTable table = NameEntityTypeTable.Instance;

            // Tower sets are checked before the troop set. Player towers return the shared static
            // array itself, so callers must not write into it.
            if (EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains(entType))
            {
                return EntityTypeExtensions.TowerPlayerProjectileTypes;
            }
            else if (EntityTypeExtensions.OpponentTowerUnitTypeSet.Contains(entType))
            {
                // 상대 탑은 3종류 공격을 하기 때문에 OR조건으로 공격 유닛을 반환    
                var projectileName = string.Empty;
                switch (entType)
                {
                    case EntityType.TowerOpponent01:
                        {
                            projectileName = "TowerOpponent01";
                            break;
                        }
                    case EntityType.TowerOpponent02:
                        {
                            projectileName = "TowerOpponent02";
                            break;
                        }
                    case EntityType.TowerOpponent03:
                        {
                            projectileName = "TowerOpponent03";
                            break;
                        }
                    default:
                        {
                            Debug.Assert(false, "do not reach - cannot find tower projectile");
                            break;
                        }
                }

                // Throws KeyNotFoundException if the projectile sheet has no row with this name.
                EntityType type = NameEntityTypeTable.Instance[projectileName];

                // GC alloc을 제거하기 위해 캐싱해서 반환
                oneEntityListCache[0] = type;
                // Every single-type result is this same array. Its item is replaced on the next
                // call, so copy it before calling again.
                return oneEntityListCache;
            }
            else if (EntityTypeExtensions.TroopUnitTypeSet.Contains(entType))
            {
                // sProjectile must be a registered sheet name, or the name-table lookup throws
                // KeyNotFoundException.
                var entry = GetTroop(entType);

                // GC alloc을 제거하기 위해 캐싱해서 반환
                oneEntityListCache[0] = table[entry.sProjectile];
                return oneEntityListCache;
            }
            else if (EntityTypeExtensions.SpellUnitTypeSet.Contains(entType))
            {
                // GC alloc을 제거하기 위해 캐싱해서 반환
                return emptyEntityListCache;
            }

            // Types in none of the sets above throw here. The collection overload logs and skips
            // them.
            var msg = string.Format("does {0} has projectile type?", entType);
            throw new System.NotImplementedException(msg);
        }
        #region CachedVariables
        static readonly EntityType[] emptyEntityListCache;
        static readonly EntityType[] oneEntityListCache;
        #endregion CachedVariables

        /// <summary>
        /// 유닛 타입들만 모여있는 Collection으로부터 각 유닛들에 대한 투사체
        /// 유닛 타입들을 반환합니다.
        /// </summary>
        /// <param name="types">유닛 타입들만 모여있는 Collection</param>
        /// <returns>Projectile 유닛 타입 배열</returns>
        public EntityType[] GetRelatedProjectileTypes(IEnumerable<EntityType> types)
        {
            // The set merges projectiles shared by several units, so each type appears once.
            HashSet<EntityType> resultTypeSet = new HashSet<EntityType>(ObralinUtils.EnumComparer<EntityType>.Instance);
            foreach (var type in types)
            {
                try
                {
                    // The result may be the shared one-element array. It is read completely before
                    // the next call overwrites it.
                    var relatedProjectileTypes = EntityDataTable.Instance.GetRelatedProjectileTypes(type);
                    foreach (var projectile in relatedProjectileTypes)
                    {
                        Debug.Assert(projectile != EntityType.None);
                        resultTypeSet.Add(projectile);
                    }
                }
                catch (System.NotImplementedException ex)
                {
                    // Only NotImplementedException is absorbed here; any other exception
                    // propagates to the caller.
                    Debug.LogException(ex);
                }
            }

            // Copying into a new array keeps the result independent of the shared cache. The
            // element order follows the set's enumeration order.
            EntityType[] resultTypes = new EntityType[resultTypeSet.Count];
            int i = 0;
            foreach (var type in resultTypeSet)
            {
                resultTypes[i] = type;
                i++;
            }
            return resultTypes;
        }

        // 유닛이 배치되는 영역을 표시하거나, 유닛 타입에 따라 공격 범위를 표시해주는 메소드
        public void ApplyTroopDeployPointRadius(EntityType entType, IDeployPoint deployPoint, bool showMeleeRange)
        {
            Debug.Assert(EntityCategoryTable.Get(entType) == EntityCategory.Troop);
            var entry = this.GetTroop(entType);

            // The sheet stores range in hundredths. For example, nAttackRange 550 becomes a radius
            // of 5.5.
            float attackRange = entry.nAttackRange / 100f;
            // Throws KeyNotFoundException if sProjectile is not a registered name.
            var projectileType = NameEntityTypeTable.Instance[entry.sProjectile];
            bool isMeleeTroop = EntityTypeExtensions.IsMeleeAttackType(projectileType);

            // With showMeleeRange set, every troop gets both circles: the 0.3 marker and the
            // attack range. Otherwise, melee troops get only the 0.3 marker.
            if (showMeleeRange)
            {
                deployPoint.UpdateRadius(new float[2] { 0.3f, attackRange });
            }
            else if (isMeleeTroop)
            {
                deployPoint.UpdateRadius(0.3f);
            }
            else
            {
                deployPoint.UpdateRadius(new float[2] { 0.3f, attackRange });
            }
        }
    }
}
