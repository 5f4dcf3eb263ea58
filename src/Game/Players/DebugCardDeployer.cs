using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Installers;
using UnityEngine;

namespace Assets.Game.Players
{
    /// <summary>
    /// Debug aid: the function keys F1..F9 place the troops listed in KeyboardDeploySettings (the
    /// player's list for Alpha, the opponent's for Bravo) at a random troop point of the player's
    /// spawn region, at level 1.
    /// </summary>
    public class DebugCardDeployer
    {
        readonly AbstractPlayer player;

        public DebugCardDeployer(AbstractPlayer player)
        {
            this.player = player;
        }

        public void Update()
        {
            var settings = KeyboardDeploySettings.Instance;
            var types = player.Team == Team.Alpha ? settings.playerTroops : settings.opponentTroops;
            for (int i = 0; i < types.Length && i < 9; i++)
            {
                if (Input.GetKeyDown(KeyCode.F1 + i))
                {
                    var points = SpawnRegionGroup.Find(player.Team).GetTroopPoints();
                    var pos = points[Random.Range(0, points.Length)].position;
                    player.PlaceTroopImmediate(types[i], pos.x, pos.z, 1);
                }
            }
        }
    }
}
