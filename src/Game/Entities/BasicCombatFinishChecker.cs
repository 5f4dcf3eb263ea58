/*
 * Decides the combat phase from the two main towers in the world's known cache. Before start the
 * phase is Ready. Neither tower present gives Draw. A side wins when its tower is the only one
 * present or the only one alive.
 */
using Assets.Game.Core;

namespace Assets.Game.Entities
{
    /// <summary>
    /// 양 진영의 메인 타워 생존 여부로 전투 진행 상태를 판정한다.
    /// </summary>
    internal class BasicCombatFinishChecker : ICombatPhaseChecker
    {
        public BasicCombatFinishChecker()
        {
        }

        public CombatPhase GetPhase(WorldModel world)
        {
            if (!world.Started)
            {
                return CombatPhase.Ready;
            }

            Actor alphaTower = world.KnownCache.TowerMainAlpha;
            Actor bravoTower = world.KnownCache.TowerMainBravo;

            if (alphaTower == null && bravoTower == null)
            {
                return CombatPhase.Draw;
            }
            if (alphaTower == null && bravoTower != null)
            {
                return CombatPhase.BravoWin;
            }
            if (alphaTower != null && bravoTower == null)
            {
                return CombatPhase.AlphaWin;
            }
            if (alphaTower.Alive && !bravoTower.Alive)
            {
                return CombatPhase.AlphaWin;
            }
            if (!alphaTower.Alive && bravoTower.Alive)
            {
                return CombatPhase.BravoWin;
            }
            // Both towers alive and both towers dead fall through to here, so two dead towers give
            // Running, not Draw.
            return CombatPhase.Running;
        }
    }
}
