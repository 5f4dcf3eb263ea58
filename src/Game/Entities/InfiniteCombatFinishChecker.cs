/*
 * Always reports Running, even before the world has started, so this checker never yields Ready, a
 * win or a draw.
 */
using Assets.Game.Core;

namespace Assets.Game.Entities
{
    /// <summary>
    /// 전투가 끝나지 않는다.
    /// </summary>
    internal class InfiniteCombatFinishChecker : ICombatPhaseChecker
    {
        public InfiniteCombatFinishChecker()
        {
        }

        public CombatPhase GetPhase(WorldModel world)
        {
            return CombatPhase.Running;
        }
    }
}
