/*
 * Runs a combat popup chain for the IntroducePick phase and marks progress finished when it ends.
 * Initialize subscribes to nothing, so it only runs when Guide_Relocate calls StartTutorial after
 * its delay, and it starts no further guide.
 */
using System.Collections;

using UnityEngine;

using Assets.Game.Stages;

namespace Assets.Game.Tutorials
{
    public class Guide_DeployAnywhere : AbstractGuide
    {
        [SerializeField]
        private bool _pauseRequired;
        
        public override Phase Phase { get { return PhaseKeys.IntroducePick; } }
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        public override void Initialize()
        {

        }

        protected override IEnumerator BeginTutorial()
        {
            yield return BeginPopupChainTutorial_Combat();
        }

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
        protected override void OnTutorialFinish()
        {
            MarkProgressFinish();
        }
    }
}
