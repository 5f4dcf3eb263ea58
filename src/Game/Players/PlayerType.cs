/*
 * Enumerates player kinds with fixed numeric values: Standalone is 0, Bot is 1 and Dummy is 2.
 */
using UnityEngine;

namespace Assets.Game.Players
{
    public enum PlayerType
    {
        Standalone=0,
        Bot=1,
        Dummy=2,
    }

}
