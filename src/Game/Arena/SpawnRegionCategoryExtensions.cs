/*
 * Chooses where the player deploys. It returns RelocateArea only when the current stage's player
 * config has the relocate spell and the Relocate spell piece exists and can be used. Otherwise it
 * returns TroopArea.
 */
using Assets.QuaneRio;
using Assets.Game.Arena;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Combat.Pieces;
using UnityEngine;

namespace Assets.Game.Arena
{
    public class SpawnRegionCategoryExtensions : EnumExtensions<SpawnRegionCategory>
    {
        public static SpawnRegionCategory GetDeployCategory()
        {
            if (CanRelocate())
            {
                return SpawnRegionCategory.RelocateArea;
            }

            return SpawnRegionCategory.TroopArea;
        }

        public static bool CanRelocate()
        {
            var cfg = LaunchableStageRegistry.Current.PlayerConfig;
            // Checks the config first, so the spell piece is consulted only when the player has
            // the spell.
            if (cfg.HasRelocateSpell() == false)
            {
                return false;
            }

            var p = SpellPieceFacade.Relocate;
            // A null piece counts as unusable, so the result falls back to TroopArea.
            if (p != null && p.CanUse())
            {
                return true;
            }

            return false;
        }
    }
}
