/*
 * Adapts a projectile data entry to IEntityEntryAccessor. Speed, gravity, name, key and state
 * machine come from the entry, and AttackRangeScaled answers with the splash range. Count is 1,
 * ProjectileType is None, and every other stat is -1.
 */
using Assets.Game.AI.Actors;
namespace Assets.Game.Entities
{
    struct ProjectileEntryAccessor : IEntityEntryAccessor
    {
        public ProjectileDataEntry entry;
        public ProjectileEntryAccessor(ProjectileDataEntry entry)
        {
            this.entry = entry;
        }
        public int CooltimeMilliseconds
        {
            get { return -1; }
        }
        public int Cost
        {
            get { return -1; }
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
        public string Name
        {
            get { return entry.sName; }
        }
        public int DetectRangeScaled
        {
            get { return -1; }
        }
        /// <summary>
        /// The splash range stands in as the attack range for projectiles.
        /// </summary>
        public int AttackRangeScaled
        {
            get { return entry.nSplashRange; }
        }
        public string Key
        {
            get { return entry.sKey; }
        }
        public Core.EntityType ProjectileType
        {
            get {
                return Core.EntityType.None;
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
