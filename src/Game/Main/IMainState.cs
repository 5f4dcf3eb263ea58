/*
 * Defines a main-controller state whose start, stop, per-frame and fixed-step hooks each receive
 * the controller, while the back and pause handlers return a bool.
 */
using UnityEngine;



namespace Assets.Game.Main
{
    public interface IMainState
    {
        void Start(MainController main);
        void Stop(MainController main);
        void Tick(MainController main);
        void FixedTick(MainController main,float dt);
        bool OnBackButtonPressed();
        bool OnPauseButtonPressed();
    }
}
