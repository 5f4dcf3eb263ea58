using Assets.Game.Core;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Decides the combat phase (playing, won, lost ...) from the state of the world.
    /// </summary>
    public interface ICombatPhaseChecker
    {
        CombatPhase GetPhase(WorldModel world);
    }
}
