/*
 * Runs the troop-management tutorial in the main menu, walking through selecting the troop piece
 * and upgrading it. BeginTutorial waits for MenuManager to exist and be in the Manage state. It
 * then locks the back button and every non-troop piece, and prepares the TroopBase01 piece's
 * detail view with its close button, raycaster and level-up button all off. As the popup chain
 * reaches each configured index, OnMoveNextPopup unlocks the matching control and records the
 * phase at the after-upgrade popup. OnTutorialFinish restores every control and refreshes the
 * piece visuals.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Zenject;
using UnityEngine.UI;

using Assets.QuaneRio.UI.Buttons;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Manage;
using Assets.Game.Core;
using Assets.Game.Stages;

namespace Assets.Game.Tutorials
{
    public class Guide_ManageTroop : AbstractGuide
    {
        /// <summary>
        /// Cached in BeginTutorial so that OnTutorialFinish refreshes the same view.
        /// </summary>
        private ManageMenuView menuView;        
        private GraphicRaycaster detailView_raycaster;
        private HoverableButton upgradeHoverButton;
        private Button upgradeButton;
        private Button closeButton;
        private HoverableButton backButton;
        

        /// <summary>
        /// Holds the last piece whose entityType is TroopBase01. The detail-view fields below come
        /// from the detail view for that type.
        /// </summary>
        private ManagePiece tutorialTroopPiece;
        private List<ManagePiece> allPieces = new List<ManagePiece>();

        /// <summary>
        /// Matched against Chain.GetIndexOfPopup in OnMoveNextPopup, so these must agree with the
        /// order of popups in the chain. With the defaults, index 1 allows the troop's detail view,
        /// 3 enables the upgrade controls and 4 turns them off and writes the phase.
        /// </summary>
        public int Index_SelectTroopPopup = 1;
        public int Index_UpgradeTroopPopup = 3;
        public int Index_AfterUpgradePopup = 4;

        public override Phase Phase { get { return PhaseKeys.ManageTroop; } }
        public override GuideType GuideType { get { return GuideType.MainMenu; } }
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
            // The last-popup check comes first. If an index field pointed at the last popup, only
            // the back button would be re-enabled at that step.
            if (Chain.IsLastPopup(nextPopup))
            {
                backButton.enabled = true;
            }
            else if (Chain.GetIndexOfPopup(nextPopup) == Index_SelectTroopPopup)    // select troop
            {
                tutorialTroopPiece.ShowDetailEnable = true;
            }
            else if (Chain.GetIndexOfPopup(nextPopup) == Index_AfterUpgradePopup) // after upgrade
            {
                upgradeHoverButton.enabled = false;
                upgradeButton.enabled = false;

                // write tutorial data!
                var model = TutorialDatabase.Instance.Model;
                // The phase is written at the after-upgrade popup rather than at the end of the
                // chain. It is written only when both the phase's writable flag and
                // TutorialConfig.WritePhase are true; ManageTroop is built with writable true.
                var cfg = TutorialConfig.Instance;
                var phase = this.Phase;

                if (phase.writable && cfg.WritePhase)
                {
                    model.AddPhase(phase);
                }
            }
            else if (Chain.GetIndexOfPopup(nextPopup) == Index_UpgradeTroopPopup) //upgrade troop
            {
                // The detail view's raycaster has been off since BeginTutorial. It is turned back
                // on here together with the upgrade button, so that button can be clicked.
                detailView_raycaster.enabled = true;
                upgradeHoverButton.enabled = true;
                upgradeButton.enabled = true;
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
            
            yield return null;
            menuView = (ManageMenuView)mgr.CurrentView;

            var backButtonTf = menuView.transform.FindDeepChild("BackButtonModel");
            backButton = backButtonTf.GetComponent<HoverableButton>();
            backButton.enabled = false;

            allPieces.Clear();
            allPieces.AddRange(menuView.spellPieceGroup.Pieces);
            allPieces.AddRange(menuView.troopPieceGroup.Pieces);
            allPieces.AddRange(menuView.towerPieceGroup.Pieces);

            for (int i = 0; i < allPieces.Count; i++)
            {
                var collider = allPieces[i].GetComponent<CapsuleCollider>();
                // Only TroopBase01 pieces stay clickable. If several match, the cached fields end
                // up pointing at the last one; if none match, they are never assigned.
                if (allPieces[i].entityType == EntityType.TroopBase01) // troop only.
                {
                    tutorialTroopPiece = allPieces[i];
                    allPieces[i].ShowDetailEnable = false;   // 잠시만 있어 줄래?
                    allPieces[i].InputEnable(true); // 클릭 가능하게!

                    var detailView = menuView.GetDetailView(allPieces[i].entityType);

                    var closeButtonTf = detailView.transform.FindDeepChild("CloseButton");
                    closeButton = closeButtonTf.GetComponent<Button>();
                    // The close button is made non-interactable rather than disabled, and it stays
                    // that way until OnTutorialFinish.
                    closeButton.interactable = false;

                    var detailTf = detailView.transform;
                    detailView_raycaster = detailTf.GetComponent<GraphicRaycaster>();
                    detailView_raycaster.enabled = false;

                    var upgradeButtonTf = detailView.transform.FindDeepChild("LevelUpButton");
                    upgradeHoverButton = upgradeButtonTf.GetComponent<HoverableButton>();
                    upgradeButton = upgradeButtonTf.GetComponent<Button>();
                    upgradeHoverButton.enabled = false;
                    upgradeButton.enabled = false;
                }
                else
                {
                    allPieces[i].ShowDetailEnable = false;
                    allPieces[i].InputEnable(false);
                }
            }

            
            MarkProgressStart();

            // tutorial
            yield return BeginPopupChainTutorial_Menu();
        }
        
        protected override void OnTutorialFinish() 
        {
            // Other pieces get details and input back.
            closeButton.interactable = true;
            upgradeHoverButton.enabled = true;
            upgradeButton.enabled = true;

            backButton.enabled = true;
            for (int i = 0; i < allPieces.Count; i++)
            {
                allPieces[i].ShowDetailEnable = true;
                allPieces[i].InputEnable(true);
            }
            menuView.UpdatePieceGroupVisual();
        }

        protected override bool IsRequired(StageKey key)
        {
            var precondition = PhaseKeys.ManageTroopInCombat;

            var model = TutorialDatabase.Instance.Model;
            // Example: if ManageTroopInCombat is complete and ManageTroop is not, this returns
            // true. Once ManageTroop has been written at the after-upgrade popup, it returns
            // false.
            if (model.IsPhaseComplete(precondition) && (!model.IsPhaseComplete(this.Phase)))
                return true;
            else
                return false;
        }
    }
}
