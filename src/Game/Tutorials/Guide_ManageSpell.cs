/*
 * Drives the spell-management tutorial in the main menu, and Initialize starts it at once.
 * BeginTutorial waits frame by frame for MenuManager to exist and reach the Manage state, then
 * waits one more frame. It then turns off the back button and the input and detail view of every
 * spell, troop and tower piece, marks progress started and runs the menu popup chain.
 * OnMoveNextPopup dispatches a system event when the chain reaches the swap-spell popup.
 * OnTutorialFinish restores the pieces and the back button and refreshes the piece visuals.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

using Assets.QuaneRio.UI.Buttons;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Manage;
using Assets.Game.UI.Menus.Option;

namespace Assets.Game.Tutorials
{
    public class Guide_ManageSpell : AbstractGuide
    {
        /// <summary>
        /// Compared with Chain.GetIndexOfPopup. With the default 1,
        /// MainMenu_Manage_SwapSpellTutorialStarted is dispatched when the chain moves to the popup
        /// at index 1.
        /// </summary>
        public int IndexOfSwapSpellPopup = 1;

        private HoverableButton backButton;
        /// <summary>
        /// Filled in BeginTutorial and walked again in OnTutorialFinish to undo the lock. Clear
        /// runs first, so a repeated run does not add duplicate entries.
        /// </summary>
        private List<ManagePiece> allPieces = new List<ManagePiece>();

        public override GuideType GuideType { get { return GuideType.MainMenu; } }
        public override Phase Phase { get { return PhaseKeys.ManageSpell; } }
        public override bool PauseRequired { get { return false; } }

        [Inject]
        public void Construct()
        {
            
        }

        // Use this for initialization
        public override void Initialize ()
        {
            StartTutorial();
        }
        
        
        public override void OnMoveNextPopup(AbstractTutorialPopup nextPopup)
        {
            if (Chain.GetIndexOfPopup(nextPopup) == IndexOfSwapSpellPopup)
            {
                SystemEventDispatcher.Instance.Dispatch(SystemEventType.MainMenu_Manage_SwapSpellTutorialStarted);
            }
        }


        protected override IEnumerator BeginTutorial()
        {
            while (MenuManager.Instance == null)
            {
                yield return null;
            }
            
            var mgr = MenuManager.Instance;
            while (mgr.CurrentState != MenuStateType.Manage)
            {
                yield return null;
            }
            
            // One extra frame passes after the state switch before CurrentView is cast and
            // searched. The explicit cast throws if the current view is not a ManageMenuView.
            yield return null;
            var menuView = (ManageMenuView)mgr.CurrentView;

            var backButtonTf = menuView.transform.FindDeepChild("BackButtonModel");
            backButton = backButtonTf.GetComponent<HoverableButton>();
            backButton.enabled = false;

            allPieces.Clear();
            allPieces.AddRange(menuView.spellPieceGroup.Pieces);
            allPieces.AddRange(menuView.troopPieceGroup.Pieces);
            allPieces.AddRange(menuView.towerPieceGroup.Pieces);
            for (int i = 0; i < allPieces.Count; i++)
            {
                allPieces[i].ShowDetailEnable = false;
                // Input is turned off on every piece; OnTutorialFinish restores it along with
                // ShowDetailEnable.
                allPieces[i].InputEnable(false);
            }

            MarkProgressStart();

            yield return BeginPopupChainTutorial_Menu();
            
        }
        
        protected override void OnTutorialFinish() 
        {
            for (int i = 0; i < allPieces.Count; i++)
            {
                allPieces[i].ShowDetailEnable = true;
                allPieces[i].InputEnable(true);
            }
            backButton.enabled = true;
            // CurrentView is read again here instead of being cached, so it must still be a
            // ManageMenuView when the chain ends.
            var memView = (ManageMenuView)MenuManager.Instance.CurrentView;
            memView.UpdatePieceGroupVisual();
        }

        protected override bool IsRequired(StageKey key)
        {
            var precondition = PhaseKeys.ManageSpellInCombat;

            var model = TutorialDatabase.Instance.Model;
            // Example: if ManageSpellInCombat is complete and ManageSpell is not, this returns
            // true. Before the combat phase is done, or once ManageSpell is recorded, it returns
            // false.
            if (model.IsPhaseComplete(precondition) && (!model.IsPhaseComplete(this.Phase)))
                return true;
            else
                return false;
        }
    }
}
