using System.Collections;
using Assets.Game.Core;

namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// How a troop enters the arena (dropped, flowing out, special, none). State_TroopDeploy
    /// runs BeginDeploy as a coroutine between OnDeployStart and OnDeployComplete.
    /// </summary>
    public interface ITroopDeployMethod
    {
        void Initialize(TroopDataEntry entry);
        IEnumerator BeginDeploy(StateMachine<Actor> fsm, Actor actor);
        void OnDeployStart(Actor actor);
        void OnDeployComplete(Actor actor);
    }
}
