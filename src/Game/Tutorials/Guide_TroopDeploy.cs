/*
 * Started by Guide_CombatBegin. It marks a progress step and runs a combat popup chain. When the
 * chain finishes, it marks the phase finished and, after delayAfterTroopDeploy seconds, activates
 * and starts Guide_TroopDeploy_After.
 */
using System.Collections;

using UnityEngine;

using Zenject;

using Assets.Game.Stages;
using Assets.Game.Players;
using Assets.Game.UI.Combat;

namespace Assets.Game.Tutorials
{
    public class Guide_TroopDeploy : AbstractGuide
    {
        #region declarations
        
        [SerializeField]
        private bool _pauseRequired = true;

        /// <summary>
        /// Set by Zenject through Construct and used only after the delay in BeginNextTutorial.
        /// </summary>
        private Guide_TroopDeploy_After nextGuide;

        [SerializeField]
        private float delayAfterTroopDeploy = 2f;
        #endregion

        public override Phase Phase { get { return PhaseKeys.DeployTroop; } }
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        [Inject]
        public void Construct(Guide_TroopDeploy_After next)
        {
            nextGuide = next;
        }

        // Use this for initialization
        public override void Initialize()
        {

        }

        protected override IEnumerator BeginTutorial()
        {
            MarkProgressStep();
            
            yield return BeginPopupChainTutorial_Combat();
        }
        
        protected override void OnTutorialFinish() 
        {
            MarkProgressFinish();

            StartCoroutine(BeginNextTutorial());
        }

        private IEnumerator BeginNextTutorial()
        {
            yield return new WaitForSeconds(delayAfterTroopDeploy);

            // Guide_TroopDeploy_After deactivates its own GameObject when it finishes, so the
            // object is activated here before StartTutorial.
            nextGuide.gameObject.SetActive(true);
            nextGuide.StartTutorial();
        }

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
    }
}
