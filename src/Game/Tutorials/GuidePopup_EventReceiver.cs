/*
 * Advances the popup chain when a system event of the configured type arrives. It subscribes on
 * enter and unsubscribes on exit; on a match it hides itself, waits the configured delay and moves
 * on. For the spell-piece-swapped and troop-upgraded events it also marks the guide's progress
 * finished.
 */
using Assets.Game.Main;
using UnityEngine;

namespace Assets.Game.Tutorials
{
    public class GuidePopup_EventReceiver : AbstractTutorialPopup
    {
        public SystemEvent eventToGoNext;

        public float moveNextPopupDelay;

        public override void OnEnter()
        {
            if (SystemEventDispatcher.Instance != null)
            {
                SystemEventDispatcher.Instance.OnSystemEvent += OnSystemEvent;
            }
        }

        public override void OnExit()
        {
            if (SystemEventDispatcher.Instance != null)
            {
                SystemEventDispatcher.Instance.OnSystemEvent -= OnSystemEvent;
            }
        }

        /// <summary>
        /// Only the evt field is compared. The coroutine runs on Chain, because
        /// MoveNextPopupAfterDelay deactivates this GameObject, and that would stop a coroutine
        /// owned by this object.
        /// </summary>
        void OnSystemEvent(SystemEvent evt)
        {
            if (evt.evt == eventToGoNext.evt)
            {
                Chain.StartCoroutine(MoveNextPopupAfterDelay());
                if(evt.evt==SystemEventType.MainMenu_Manage_SpellPieceSwapped)
                {
                    Chain.Guide.MarkProgressFinish();
                }
                else if(evt.evt==SystemEventType.MainMenu_Manage_TroopUpgraded)
                {
                    Chain.Guide.MarkProgressFinish();
                }
            }
        }

        System.Collections.IEnumerator MoveNextPopupAfterDelay()
        {
            this.gameObject.SetActive(false);
            yield return new WaitForSeconds(moveNextPopupDelay);
            MoveNextPopup();
        }
    }
}
