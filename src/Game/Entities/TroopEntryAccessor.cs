/*
 * Adapts a troop data entry to IEntityEntryAccessor, passing most stats straight through from the
 * entry. GravityScaled is fixed at -1. ProjectileType and FSM are derived from name strings stored
 * in the entry.
 */
using Assets.Game.AI.Actors;
using Assets.Game.Core;
using UnityEngine;
namespace Assets.Game.Entities
{
    struct TroopEntryAccessor : IEntityEntryAccessor
    {
        TroopDataEntry entry;
        public TroopEntryAccessor(TroopDataEntry entry)
        {
            this.entry = entry;
        }
        public int CooltimeMilliseconds
        {
            get { return entry.nCooltime; }
        }
        public int Cost
        {
            get { return entry.nCost; }
        }
        public int Count
        {
            get { return entry.nCount; }
        }
        public int Damage
        {
            get { return entry.nDamage; }
        }
        public int Defense
        {
            get { return entry.nDef; }
        }
        public int Health
        {
            get { return entry.nHealth; }
        }
        public int SpeedScaled
        {
            get { return entry.nSpeed; }
        }
        public int GravityScaled
        {
            get { return -1; }
        }
        public int HitSpeedMilliseconds
        {
            get { return entry.nHitSpeed; }
        }
        public string Name
        {
            get { return entry.sName; }
        }
        public int DetectRangeScaled
        {
            get { return entry.nDetectRange; }
        }
        public int AttackRangeScaled
        {
            get { return entry.nAttackRange; }
        }
        public string Key
        {
            get { return entry.sKey; }
        }
        /// <summary>
        /// Looks up sProjectile in the name table. A result of None fails an assertion but is still
        /// returned to the caller.
        /// </summary>
        public EntityType ProjectileType
        {
            get {
                var name = entry.sProjectile;
                var et = NameEntityTypeTable.Instance[name];
                if(et == EntityType.None)
                {
                    Debug.Assert(et != EntityType.None, "invalid entity type : " + name);
                }
                return et;
            }
        }
        /// <summary>
        /// Parses the state machine name from sFSM on every read; nothing is cached.
        /// </summary>
        public ActorStateMachineType FSM
        {
            get
            {
                var str = entry.sFSM;
                var machine_type = ActorStateMachineTypeExtension.Get(str);
                return machine_type;
            }
        }
    }
}
