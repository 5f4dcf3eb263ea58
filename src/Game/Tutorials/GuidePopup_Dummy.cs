/*
 * Waits the inspector-set delay in scaled time after Start, then moves to the next popup; entering
 * and exiting do nothing.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Game.Tutorials
{
    class GuidePopup_Dummy : AbstractTutorialPopup
    {
        [SerializeField]
        float delay;

        void Start()
        {
            StartCoroutine(BeginWaitAndNextPopup());
        }

        IEnumerator BeginWaitAndNextPopup()
        {
            yield return new WaitForSeconds(delay);
            
            MoveNextPopup();
        }

        public override void OnEnter()
        {

        }

        public override void OnExit()
        {

        }
    }
}
