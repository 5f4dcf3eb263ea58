/*
 * Adapts a spell data entry to IEntityEntryAccessor. Cooltime, cost, speed, gravity, key and
 * display name come from the entry, and AttackRangeScaled answers with the inner radius. Count is
 * 1, ProjectileType and FSM are None, and damage, defense, health, hit speed and detect range are
 * -1.
 */
using Assets.Game.AI.Actors;
namespace Assets.Game.Entities
{
    struct SpellEntryAccessor : IEntityEntryAccessor
    {
        public SpellDataEntry entry;
        public SpellEntryAccessor(SpellDataEntry entry)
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
            get { return 1; }
        }
        public int Damage
        {
            get { return -1; }
        }
        public int Defense
        {
            get { return -1; }
        }
        public int Health
        {
            get { return -1; }
        }
        public int SpeedScaled
        {
            get { return entry.nSpeed; }
        }
        public int GravityScaled
        {
            get { return entry.nGravity; }
        }
        public int HitSpeedMilliseconds
        {
            get { return -1; }
        }
        /// <summary>
        /// Takes sDisplayName; the troop and projectile accessors read sName instead.
        /// </summary>
        public string Name
        {
            get { return entry.sDisplayName; }
        }
        public int DetectRangeScaled
        {
            get { return -1; }
        }
        public int AttackRangeScaled
        {
            get { return entry.nInnerRadius; }
        }
        public string Key
        {
            get { return entry.sKey; }
        }
        public Core.EntityType ProjectileType
        {
            get
            {
                return Core.EntityType.None;
            }
        }
        public ActorStateMachineType FSM
        {
            get
            {
                return ActorStateMachineType.None;
            }
        }
    }
}
