/*
 * Listens for Combat_ResultAnimDone and checks the player's spell cards. If at least three have a
 * level above zero, it tags both combat finish views with the ManageSpellInCombat phase, starts a
 * menu popup chain and detaches. With fewer than three, the handler stays attached and checks
 * again after the next result animation.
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
    public class Guide_ManageSpellInCombat : AbstractGuide
    {
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override Phase Phase { get { return PhaseKeys.ManageSpellInCombat; } }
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
                    var playerModel = PlayerPersistentDatabase.Instance.Model;
                    var cards = playerModel.SpellCards;
                    // Counts cards whose Level is above zero rather than adding up levels.
                    // Example: levels {2, 0, 1, 1} give 3, which starts the tutorial.
                    int totalLevel = 0;
                    for (int i = 0; i < cards.Length; i++)
                    {
                        var card = cards[i];
                        if (card.Level > 0)
                            totalLevel++;
                    }

                    if (totalLevel >= 3)
                    {
                        // Entries 4 and 5 of CombatUIManager.Views are cast without a check, so
                        // the cast throws if either slot holds another view type. The phase is set
                        // on both views before StartTutorial runs.
                        var successView = ((BaseCombatFinishView)CombatUIManager.Instance.Views[4]);
                        var failView = ((BaseCombatFinishView)CombatUIManager.Instance.Views[5]);
                        
                        successView.TutorialPhase = this.Phase;
                        failView.TutorialPhase = this.Phase;
                        StartTutorial();
                        
                        DetachHandler();
                    }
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
