/*
 * Moves to the next popup on the coroutine's first step, which runs inside Start, so this popup
 * passes straight through; entering and exiting do nothing.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Game.Tutorials
{
    class GuidePopup_SelectTroop : AbstractTutorialPopup
    {

        void Start()
        {
            StartCoroutine(BeginCheck());
        }

        IEnumerator BeginCheck()
        {
            MoveNextPopup();
            yield break;
        }

        public override void OnEnter()
        {

        }

        public override void OnExit()
        {

        }
    }
}
