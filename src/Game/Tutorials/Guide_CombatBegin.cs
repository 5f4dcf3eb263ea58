/*
 * Waits for the Combat_ReadyFinish system event, then, after popupDelay seconds, marks progress
 * started and runs a combat popup chain. When that chain finishes, it starts the injected
 * Guide_TroopDeploy. Initialize attaches the event handler. OnSystemEvent starts the tutorial on
 * the first matching event and detaches right away, and the IsTutorialStarted guard drops any
 * event that still arrives after the start.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Zenject;

using Assets.Game.Main;
using Assets.Game.Stages;

namespace Assets.Game.Tutorials
{
    public class Guide_CombatBegin : AbstractGuide
    {

        [SerializeField]
        private bool _pauseRequired;
        /// <summary>
        /// Set by Zenject through Construct. OnTutorialFinish calls it with no null check, so the
        /// binding has to exist.
        /// </summary>
        private Guide_TroopDeploy nextGuide;

        /// <summary>
        /// Seconds waited before progress is marked and the first popup opens. It is public, so the
        /// inspector value overrides 1.0.
        /// </summary>
        public float popupDelay = 1.0f;

        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override Phase Phase { get { return PhaseKeys.DeployTroop; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        [Inject]
        public void Construct(Guide_TroopDeploy guide_troopDeploy)
        {
            this.nextGuide = guide_troopDeploy;
        }

        public override void Initialize()
        {
            this.AttachHandler();
        }

        protected override void OnSystemEvent(SystemEvent evt)
        {
            if (IsTutorialStarted)
                return;

            switch (evt.evt)
            {
                case (SystemEventType.Combat_ReadyFinish):
                    StartTutorial();
                    DetachHandler();
                    break;
            }
        }

        protected override IEnumerator BeginTutorial()
        {
            yield return new WaitForSeconds(popupDelay);
           
            MarkProgressStart();
            
            yield return BeginPopupChainTutorial_Combat();
        }

        protected override void OnTutorialFinish()
        {
            nextGuide.StartTutorial();
        }

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
    }
}
