/*
 * Stores at most one value per EntityType in flat arrays instead of a hash table. The constructor
 * turns a flag set into half-open enum blocks, lays them back to back in the order it tests the
 * flags, and sizes the arrays to their total length. Each key maps to its block's base plus its
 * offset inside the block. A parallel saved array records which slots were written, so lookups can
 * tell a stored default from an empty slot, and Clear empties all slots without changing the
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Game.Core
{
    #region EntityDictionaryFlagExtensions
    /// <summary>
    /// Composite flag values built once in the static constructor; TroopFlags, the player troops
    /// plus the three opponent troop groups, is the layout EntityDataTable gives its troop
    /// dictionary.
    /// </summary>
    public class EntityDictionaryFlagExtensions : Assets.QuaneRio.EnumExtensions<EntityDictionaryFlag>
    {
        #region flags
        public static readonly EntityDictionaryFlag AllFlags;
        public static readonly EntityDictionaryFlag OpponentTroopFlags;
        public static readonly EntityDictionaryFlag TroopFlags;
        public static readonly EntityDictionaryFlag TowerFlags;
        #endregion flags

        /// <summary>
        /// OpponentTroopFlags is assigned before TroopFlags because TroopFlags ORs it in; AllFlags
        /// is built after Initialize() by ORing every member that All returns.
        /// </summary>
        static EntityDictionaryFlagExtensions()
        {
            OpponentTroopFlags = EntityDictionaryFlag.OpponentMinions | EntityDictionaryFlag.OpponentBosses | EntityDictionaryFlag.OpponentBossReals;
            TroopFlags = EntityDictionaryFlag.PlayerTroops | OpponentTroopFlags;
            TowerFlags = EntityDictionaryFlag.PlayerTowers | EntityDictionaryFlag.OpponentTowers;

            Initialize();

            AllFlags = (EntityDictionaryFlag)0;
            foreach (var flag in EntityDictionaryFlagExtensions.All)
            {
                AllFlags |= flag;
            }
        }
    }
    #endregion EntityDictionaryFlagExtensions

    class EntityDictionary<T>
    {
        #region Range 구조체 정의
        /// <summary>
        /// Half-open interval [startIndex, endIndex) of enum values, plus the slot where its first
        /// value is stored; for example TroopOpponentBoss01 to TroopOpponentBossEndOfEnum is [201,
        /// 205), Count 4.
        /// </summary>
        struct Range
        {
            public int baseIndex;

            public int startIndex;
            public int endIndex;

            public Range(int baseidx, int startidx, int endidx)
            {
                baseIndex = baseidx;

                startIndex = startidx;
                endIndex = endidx;
            }
            public Range(int baseidx, EntityType starttype, EntityType endtype)
                : this(baseidx, (int)starttype, (int)endtype)
            {
            }

            public bool InRange(EntityType enttype)
            {
                var intType = (int)enttype;
                if (startIndex <= intType && intType < endIndex)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Does no bounds check of its own; the dictionary's GetIndex calls it only after
            /// InRange has succeeded, because an outside value would map into another block or past
            /// the arrays.
            /// </summary>
            public int GetIndex(EntityType enttype)
            {
                var intType = (int)enttype;
                var localidx = intType - startIndex;
                var idx = baseIndex + localidx;
                return idx;
            }

            public int Count { get { return endIndex - startIndex; } }
        }
        #endregion Range 구조체 정의

        #region Range 테이블
        Range playerTroops;
        Range opponentMinions;
        Range opponentBosses;
        Range opponentBossReals;

        Range playerTowers;
        Range opponentTowers;

        Range spells;
        Range projectiles;

        Range nones;

        Range[] ranges;
        #endregion Range

        T[] data;
        bool[] saved;

        EntityDictionaryFlag flags;

        public EntityDictionary()
            : this(EntityDictionaryFlagExtensions.AllFlags)
        {

        }
        /// <summary>
        /// Every Range starts with a base of -1, and the real bases are assigned below from list
        /// order. Each flag member is a single bit, so each test is true exactly when that bit is
        /// set.
        /// </summary>
        public EntityDictionary(EntityDictionaryFlag flags)
        {
            this.flags = flags;

            //플래그에 따른 범위 설정
            List<Range> rangeList = new List<Range>();
            if ((flags & EntityDictionaryFlag.PlayerTroops) == EntityDictionaryFlag.PlayerTroops)
            {
                playerTroops = new Range(-1, EntityType.TroopBase01, EntityType.TroopBaseEndOfEnum);
                rangeList.Add(playerTroops);
            }
            if ((flags & EntityDictionaryFlag.OpponentMinions) == EntityDictionaryFlag.OpponentMinions)
            {
                opponentMinions = new Range(-1, EntityType.TroopOpponentMinion01, EntityType.TroopOpponentMinionEndOfEnum);
                rangeList.Add(opponentMinions);
            }
            if ((flags & EntityDictionaryFlag.OpponentBosses) == EntityDictionaryFlag.OpponentBosses)
            {
                opponentBosses = new Range(-1, EntityType.TroopOpponentBoss01, EntityType.TroopOpponentBossEndOfEnum);
                rangeList.Add(opponentBosses);
            }
            if ((flags & EntityDictionaryFlag.OpponentBossReals) == EntityDictionaryFlag.OpponentBossReals)
            {
                opponentBossReals = new Range(-1, EntityType.TroopOpponentBossReal01, EntityType.TroopOpponentBossRealEndOfEnum);
                rangeList.Add(opponentBossReals);
            }
            if ((flags & EntityDictionaryFlag.PlayerTowers) == EntityDictionaryFlag.PlayerTowers)
            {
                playerTowers = new Range(-1, EntityType.Tower01, EntityType.TowerEndOfEnum);
                rangeList.Add(playerTowers);
            }
            if ((flags & EntityDictionaryFlag.OpponentTowers) == EntityDictionaryFlag.OpponentTowers)
            {
                opponentTowers = new Range(-1, EntityType.TowerOpponent01, EntityType.TowerOpponentEndOfEnum);
                rangeList.Add(opponentTowers);
            }
            if ((flags & EntityDictionaryFlag.Spells) == EntityDictionaryFlag.Spells)
            {
                spells = new Range(-1, EntityType.Spell01, EntityType.SpellEndOfEnum);
                rangeList.Add(spells);
            }
            if ((flags & EntityDictionaryFlag.Projectiles) == EntityDictionaryFlag.Projectiles)
            {
                projectiles = new Range(-1, EntityType.Projectile01, EntityType.ProjectileEndOfEnum);
                rangeList.Add(projectiles);
            }
            if ((flags & EntityDictionaryFlag.Nones) == EntityDictionaryFlag.Nones)
            {
                // Covers only value 0, so None becomes a storable key when Nones is set.
                nones = new Range(-1, 0, 1);
                rangeList.Add(nones);
            }

            this.ranges = rangeList.ToArray();


            // Bases are written through ranges[i] so the change lands in the array element itself,
            // since a foreach variable would be a copy of the struct. With TroopFlags the counts
            // 6, 4, 4 and 2 give bases 0, 6, 10 and 14, so TroopOpponentBoss02 (202) goes to slot
            // 10 + (202 - 201) = 11, and the capacity is 16.
            int localIndex = 0;
            for (int i = 0; i < this.ranges.Length; i++)
            {
                ranges[i].baseIndex = localIndex;
                localIndex += ranges[i].Count;
            }

            int capacity = 0;
            foreach (var range in ranges)
            {
                capacity += range.Count;
            }

            data = new T[capacity];
            saved = new bool[capacity];
        }

        /// <summary>
        /// Resets every slot to default(T) and marks it unsaved while the layout stays the same, so
        /// EntityDataTable's Load methods can refill the same instance.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < this.data.Length; i++)
            {
                this.data[i] = default(T);
            }
            for (int i = 0; i < this.saved.Length; i++)
            {
                this.saved[i] = false;
            }
        }

        /// <summary>
        /// Linear search over the enabled blocks; returns the slot from the first block that
        /// contains the key, or -1 when none does, for example a Spell key in a troop-only layout.
        /// </summary>
        int GetIndex(EntityType key)
        {
            foreach (var range in ranges)
            {
                if (range.InRange(key))
                {
                    return range.GetIndex(key);
                }
            }
            return -1;
        }

        /// <summary>
        /// Checks only that the key falls inside an enabled block, not the saved flag; TryGetValue
        /// tells whether a value was actually stored.
        /// </summary>
        public bool ContainsKey(EntityType key)
        {
            int idx = this.GetIndex(key);
            return idx >= 0;
        }

        public T this[EntityType key]
        {
            get
            {
                T value;
                if (this.TryGetValue(key, out value))
                {
                    return value;
                }
                throw new KeyNotFoundException();
            }
            // Overwrites any earlier value and marks the slot saved; a key outside every enabled
            // block throws with the key and the flags in the message.
            set
            {
                int idx = this.GetIndex(key);
                if (idx < 0)
                {
                    var msg = string.Format("허용되지 않은 범위의 키에 접근 시도 : key={0}, flags={1}", key.ToString(), flags);
                    throw new Exception(msg);
                }
                this.data[idx] = value;
                this.saved[idx] = true;
            }
        }
        /// <summary>
        /// Gives default(T) and false when the key has no slot or its slot is unsaved, so a stored
        /// default value still counts as present.
        /// </summary>
        public bool TryGetValue(EntityType key, out T val)
        {
            int idx = this.GetIndex(key);

            if (idx < 0 || !this.saved[idx])
            {
                val = default(T);
                return false;
            }

            val = this.data[idx];
            return true;
        }
    }
}
