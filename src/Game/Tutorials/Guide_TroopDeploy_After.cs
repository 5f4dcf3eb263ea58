/*
 * Started by Guide_TroopDeploy after its delay. It resumes spell cooldowns through
 * CooltimeManager, runs a combat popup chain and deactivates its own GameObject when finished.
 * Guide_TroopDeploy reactivates that object before each start.
 */
using System.Collections;

using UnityEngine;

using Zenject;

using Assets.Game.Stages;
using Assets.Game.Players;

namespace Assets.Game.Tutorials
{
    public class Guide_TroopDeploy_After : AbstractGuide
    {
        #region declarations
        
        [SerializeField]
        private bool _pauseRequired;

        #endregion

        public override Phase Phase { get { return PhaseKeys.DeployTroop; } }
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        [Inject]
        public void Construct()
        {
            
        }

        // Use this for initialization
        public override void Initialize ()
        {

        }

        protected override IEnumerator BeginTutorial()
        {
            // Resumed before the popups open, so spell cooldowns are running from the start of
            // this chain.
            var cooltimerMgr = CooltimeManager.Instance;
            cooltimerMgr.ResumeSpell();

            yield return BeginPopupChainTutorial_Combat();
        }

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
        
        protected override void OnTutorialFinish() 
        {
            this.gameObject.SetActive(false);
        }
    }
}
