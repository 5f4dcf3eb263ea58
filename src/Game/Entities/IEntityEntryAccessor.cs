using Assets.Game.AI.Actors;
using Assets.Game.Core;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Read access to one data-sheet row of a troop, spell or projectile. Ranges, speed and
    /// gravity are scaled integers (hundredths); times are milliseconds.
    /// </summary>
    public interface IEntityEntryAccessor
    {
        int AttackRangeScaled { get; }
        int CooltimeMilliseconds { get; }
        int Cost { get; }
        int Count { get; }
        int Damage { get; }
        int Defense { get; }
        int DetectRangeScaled { get; }
        ActorStateMachineType FSM { get; }
        int GravityScaled { get; }
        int Health { get; }
        int HitSpeedMilliseconds { get; }
        string Key { get; }
        string Name { get; }
        EntityType ProjectileType { get; }
        int SpeedScaled { get; }
    }
}
