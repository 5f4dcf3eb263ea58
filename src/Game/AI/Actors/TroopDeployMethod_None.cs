/*
 * Deploy method for troops with no entrance: every hook does nothing and BeginDeploy finishes at
 * once.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using System.Collections;

namespace Assets.Game.AI.Actors
{
    internal class TroopDeployMethod_None : ITroopDeployMethod
    {
        public TroopDeployMethod_None()
        {
        }

        public IEnumerator BeginDeploy(StateMachine<Actor> fsm, Actor actor)
        {
            // yield break gives an enumerator with no steps, so the deploy coroutine ends on its
            // first MoveNext.
            yield break;
        }

        public void Initialize(TroopDataEntry entry)
        {
        }

        public void OnDeployComplete(Actor actor)
        {
        }

        public void OnDeployStart(Actor actor)
        {
        }
    }
}
