/*
 * On the first Combat_ResultAnimDone event after Initialize attaches the handler, tags both combat
 * finish views with the ManageTroopInCombat phase, starts a menu popup chain and detaches. Unlike
 * Guide_ManageSpellInCombat it checks no cards, so any result animation triggers it.
 * OnTutorialFinish does nothing.
 */
using System.Collections;

using UnityEngine;

using Zenject;

using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.Panels;

namespace Assets.Game.Tutorials
{
    public class Guide_ManageTroopInCombat : AbstractGuide
    {
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override Phase Phase { get { return PhaseKeys.ManageTroopInCombat; } }
        public override bool PauseRequired { get { return true; } }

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
                case (SystemEventType.Combat_ResultAnimDone):
                {
                    // Views 4 and 5 are cast with no type check. TutorialPhase is set on both
                    // before StartTutorial, so the views already carry the phase when the tutorial
                    // begins.
                    var successView = ((BaseCombatFinishView)CombatUIManager.Instance.Views[4]);
                    var failView = ((BaseCombatFinishView)CombatUIManager.Instance.Views[5]);
                    
                    successView.TutorialPhase = this.Phase;
                    failView.TutorialPhase = this.Phase;
                    StartTutorial();
                    
                    DetachHandler();
                    
                    break;
                }
            }
        }
        
        protected override IEnumerator BeginTutorial()
        {
            yield return BeginPopupChainTutorial_Menu();
        }

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }

        protected override void OnTutorialFinish() 
        {

        }
    }
}
