/*
 * Started by Guide_PickAppear. It turns off troop and spell deploy input and runs a combat popup
 * chain. When the chain finishes, it restores both inputs, marks a progress step and, after
 * delayForNextGuide seconds, starts Guide_DeployAnywhere.
 */
using System.Collections;

using UnityEngine;

using Zenject;

using Assets.Game.Stages;
using Assets.Game.UI.Cursors;
using Assets.Game.UI.Menus.Option;
using Assets.Game.UI.Combat.Pieces;
using Assets.Game.UI.Combat;

namespace Assets.Game.Tutorials
{
    public class Guide_Relocate : AbstractGuide
    {
        #region declarations
        
        [SerializeField]
        private bool _pauseRequired = true;


        private Guide_DeployAnywhere nextGuide;

        [SerializeField]
        private float delayForNextGuide = 15f;
        #endregion

        public override Phase Phase { get { return PhaseKeys.IntroducePick; } }
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        [Inject]
        public void Construct(Guide_DeployAnywhere next)
        {
            nextGuide = next;
        }

        // Use this for initialization
        public override void Initialize()
        {
            
        }

        protected override IEnumerator BeginTutorial()
        {
            CombatInputController.DeployTroop.SetEnableStrategy(false);      // Troop Selector만 꺼주고, 나머지 조종은 계속 함. 여전히 타워선택은 됨.
            CombatInputController.DeploySpell.SetEnableStrategy(false);

            // let's start tutorial
            yield return BeginPopupChainTutorial_Combat();
        }
        
        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
        
        protected override void OnTutorialFinish() 
        {
            // Re-enabled before the delay coroutine starts, so deploying works during the wait.
            CombatInputController.DeployTroop.SetEnableStrategy(true);
            CombatInputController.DeploySpell.SetEnableStrategy(true);

            MarkProgressStep();
            StartCoroutine(BeginNextTutorial());
        }

        private IEnumerator BeginNextTutorial()
        {
            yield return new WaitForSeconds(delayForNextGuide);
            nextGuide.StartTutorial();
        }
    }
}
