/*
 * Enumerates the three game phases: waiting to start, playing, and finished.
 */
using UnityEngine;



namespace Assets.Game.Main
{
    public enum GameStates
    {
        WaitingToStart,
        Playing,
        GameFinish

    }

}
