/*
 * Computes where a troop spawns for a combat command. The troop's deploy type, read from its data
 * row, sets the height: Drop starts at the UI layer height, FlowOut and Special start one model
 * height below ground, and None sits at y = 0. The command's X and Y become world x and z.
 */
using Assets.Game.Commands;
using Assets.QuaneRio;
using Assets.Game.Installers;
using Assets.QuaneRio.Utils;
using UnityEngine;


namespace Assets.Game.Core
{
    public class TroopDeployTypeExtensions : EnumExtensions<TroopDeployType>
    {

        public TroopDeployTypeExtensions()
        {
        }

        public static Vector3 MakeTroopSpawnPosition(Actor troop, CombatCommand cmd)
        {
            EntityType entityType = cmd.UnitType;
            var row = EntityDataTable.Instance.GetTroop(entityType);
            var wrapper = new TroopEntryWrapper(row);
            switch (wrapper.deploy)
            {
                case TroopDeployType.None: return MakeTroopSpawnPosition_None(troop, cmd);
                case TroopDeployType.Drop: return MakeTroopSpawnPosition_Drop(troop, cmd);
                case TroopDeployType.FlowOut: return MakeTroopSpawnPosition_FlowOut(troop, cmd);
                case TroopDeployType.Special: return MakeTroopSpawnPosition_Special(troop, cmd);
                default:
                    // An unlisted deploy type asserts and spawns at the origin.
                    Debug.Assert(false, "do not reach");
                    return Vector3.zero;
            }
        }

        private static Vector3 MakeTroopSpawnPosition_Drop(Actor troop, CombatCommand cmd)
        {
            var height = CommonSettings.Instance.uiLayerHeight;
            var p = new Vector3(cmd.X, height, cmd.Y);
            return p;
        }

        /// <summary>
        /// Height comes from the troop's renderer bounds; a model whose bounds span y 0.1 to 2.1
        /// starts at y = -2.
        /// </summary>
        private static Vector3 MakeTroopSpawnPosition_FlowOut(Actor troop, CombatCommand cmd)
        {
            var bounds = ObjectUtil.GetBoundsFromRenderer(troop.gameObject);
            var height = bounds.max.y - bounds.min.y;
            var p = new Vector3(cmd.X, -height, cmd.Y);
            return p;
        }

        private static Vector3 MakeTroopSpawnPosition_None(Actor troop, CombatCommand cmd)
        {
            var p = new Vector3(cmd.X, 0f, cmd.Y);
            return p;
        }

        /// <summary>
        /// Gives the same position as FlowOut.
        /// </summary>
        private static Vector3 MakeTroopSpawnPosition_Special(Actor troop, CombatCommand cmd)
        {
            var bounds = ObjectUtil.GetBoundsFromRenderer(troop.gameObject);
            var height = bounds.max.y - bounds.min.y;
            var p = new Vector3(cmd.X, -height, cmd.Y);
            return p;
        }
    }
}
