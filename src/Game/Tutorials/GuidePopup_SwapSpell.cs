/*
 * Adds a guide line in the manage menu to the event-driven popup. The line's tr1 point is set at
 * slot 0 of the spell piece group, and its tr2 point follows the Spell02 piece each frame until
 * that piece is gone. Advancing still comes from the configured system event in the base class.
 */
using System.Collections;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Manage;
using UnityEngine;

namespace Assets.Game.Tutorials
{
    class GuidePopup_SwapSpell : GuidePopup_EventReceiver
    {
        #region 인스펙터 할당

        public GameObject guideLine;
        #endregion

        private TutorialTrajectoryMeshBuilder trajectory;
        private Coroutine curveCoroutine;

        void Awake()
        {
            trajectory = guideLine.GetComponent<TutorialTrajectoryMeshBuilder>();
            Debug.Assert(trajectory != null);
        }
        
        void OnEnable()
        {
            curveCoroutine = StartCoroutine(BeginUpdateCurve());
        }

        void OnDisable()
        {
            if (curveCoroutine != null)
            {
                StopCoroutine(curveCoroutine);
                curveCoroutine = null;
            }
        }

        IEnumerator BeginUpdateCurve()
        {
            // Waits while the guide line is inactive or no menu manager exists; both
            // conditions must hold to end the wait.
            while (!guideLine.activeSelf
                || !MenuManager.Instance)
            {
                yield return null;
            }

            ManageMenuView manageMenuView = null;
            ManagePiece targetPiece = null;
            Vector3 prev = Vector3.zero;
            // The line points are set only when the current view is the manage menu; otherwise
            // targetPiece stays null and the loop below ends at once.
            if (MenuManager.Instance.CurrentView is ManageMenuView)
            {
                manageMenuView = MenuManager.Instance.CurrentView as ManageMenuView;
                Vector3 spellUsePieceSlotPos
                    = manageMenuView.spellPieceGroup.MakeWorldPosition(0);
                trajectory.tr1.position = spellUsePieceSlotPos;
                targetPiece
                    = manageMenuView.spellPieceGroup.GetPiece(Core.EntityType.Spell02);
                prev = targetPiece.transform.position;
            }

            // The Unity object truth test ends the loop once the piece is destroyed, and also when
            // it was never found.
            while (targetPiece)
            {
                Vector3 targetPiecePos = targetPiece.transform.position;
                if (prev != targetPiecePos)
                {
                    trajectory.tr2.position = targetPiecePos;
                    trajectory.BuildMesh();
                    prev = targetPiecePos;    
                }  
                yield return null;
            }
        }
    }
}
