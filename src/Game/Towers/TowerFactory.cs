using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Stages;
using UnityEngine;

namespace Assets.Game.Towers {
    /// <summary>
    /// Creates each team's main tower through the world and puts it at its spawn place: the player's
    /// tank with the stats of its upgraded level, the opponent's camp (picked by the stage
    /// background) with the stage's tower stats.
    /// </summary>
    public class TowerFactory {
        public Actor CreatePlayerTower(WorldModel world, Transform place) {
            var stage = LaunchableStageRegistry.Current;
            var level = stage.PlayerConfig.towerLevel;
            var stats = stage.GetPlayerTowerStats();
            return Create(world, Team.Alpha, EntityType.Tower01, stats, level, place);
        }

        public Actor CreateOpponentTower(WorldModel world, Transform place) {
            var stage = LaunchableStageRegistry.Current;
            var type = stage.Config.GetEnemyTowerType();
            var stats = stage.Stage.OpponentTowerStats;
            return Create(world, Team.Bravo, type, stats, 1, place);
        }

        Actor Create(WorldModel world, Team team, EntityType type, TowerStats stats, int level, Transform place) {
            Actor tower;
            if (!world.CreateTower(team, type, stats, level, out tower)) {
                Debug.Assert(false, "cannot create tower : " + type);
                return null;
            }

            tower.transform.position = place.position;
            tower.transform.rotation = place.rotation;
            tower.RefreshShadow();
            return tower;
        }
    }
}
