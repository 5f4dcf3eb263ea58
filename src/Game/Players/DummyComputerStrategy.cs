/*
 * A strategy for the Dummy mode that leaves the computer player idle and only logs when the game
 * starts and finishes.
 */
using Assets.Game.Stages;
using UnityEngine;

namespace Assets.Game.Players
{
    internal class DummyComputerStrategy : IComputerStrategy
    {
        ComputerPlayer player;

        public DummyComputerStrategy(ComputerPlayer player)
        {
            this.player = player;
        }
        public void OnGameFinish()
        {
            Debug.Log("On Game Finish");
        }

        public void OnGameStart()
        {
            Debug.Log("On Game Start");
        }

        public void Update(float dt)
        {
            
        }
    }
}
