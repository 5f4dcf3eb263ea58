/*
 * Runs a combat popup chain for the IntroduceGearUpgrade phase once Guide_GearUpgrade activates
 * and starts it. Initialize and OnTutorialFinish are empty, so it listens for no events, records
 * no progress and starts no other guide.
 */
using System.Collections;

using UnityEngine;

using Assets.Game.Stages;

namespace Assets.Game.Tutorials
{
    public class Guide_GearUpgrade_After : AbstractGuide
    {
        [SerializeField]
        private bool _pauseRequired;
        
        public override Phase Phase { get { return PhaseKeys.IntroduceGearUpgrade; } }
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        // Use this for initialization
        public override void Initialize ()
        {

		}

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
		
        protected override void OnTutorialFinish() 
        {

        }

        protected override IEnumerator BeginTutorial()
        {
            yield return BeginPopupChainTutorial_Combat();
        }
    }
}
