/*
 * Ends a troop's attack when its animator leaves the animator state this behaviour is attached to.
 * It finds the TroopEventReceiver under the animator once, keeps it in a field, and calls its
 * OnAttackEnd, which queues a FireEnd telegram.
 */
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    public class TroopAttackStateMachineBehaviour : StateMachineBehaviour
    {
        private Actor actor;
        private TroopEventReceiver troopEventReceiver;

        //=============================
        /// <summary>
        /// Actor 탐색용
        /// </summary>
        private Actor FindActor(Animator anim)
        {
            Actor actor = null;

            if (actor == null)
            {
                actor = anim.GetComponent<Actor>();
            }

            if (actor == null)
            {
                actor = anim.GetComponentInParent<Actor>();
            }

            return actor;
        }

        //============================

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The lookups run only on the first exit and are stored in fields, so later exits
            // reuse the stored results.
            if (actor == null)
            {
                actor = FindActor(animator);
                Debug.Assert(actor != null, "cannot find actor : {0}", animator.name);
            }

            if (troopEventReceiver == null)
            {
                // GetComponentInChildren also checks the animator's own object, so a receiver on
                // that same object is found.
                troopEventReceiver = animator.GetComponentInChildren<TroopEventReceiver>();
                Debug.Assert(troopEventReceiver != null, "annot find event receiver");
            }

            troopEventReceiver.OnAttackEnd();
        }
    }
}
