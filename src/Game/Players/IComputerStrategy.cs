/*
 * Declares the hooks a computer opponent strategy receives at game start, at game finish, and on
 * each update with elapsed time.
 */
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Players
{
    interface IComputerStrategy
    {
        void OnGameStart();
        void OnGameFinish();
        void Update(float dt);


    }
}
