/*
 * Shows a tutorial guide's popups one after another as modal UI. Awake drops null entries, gives
 * each popup this chain and the UI manager, and hides it. StartChain records the flow and guide
 * and shows the first popup. ForceMoveNextPopup hides the current popup, then shows the next one
 * or sets Done after the last. Each show pairs SetActive(true) with PushModal, and each hide pairs
 * SetActive(false) with PopModal.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Vexe.Runtime.Types;

using Assets.QuaneRio.UI;

namespace Assets.Game.Tutorials
{
    public class TutorialPopupChain : BaseBehaviour
    {
        /// <summary>
        /// Array order is display order; null slots are removed in Awake.
        /// </summary>
        public AbstractTutorialPopup[] popups;
        
        public AbstractGuide ParentGuide;

        public AbstractTutorialPopup CurrentPopup { get; set; }
        public bool Done;

        /// <summary>
        /// Rebuilds the array without nulls and keeps the order, so [A, null, B] becomes [A, B].
        /// </summary>
        private void EraseNullPopup()
        {
            var list = new List<AbstractTutorialPopup>();
            for (int i = 0; i < popups.Length; ++i)
            {
                var p = popups[i];
                if (p != null)
                {
                    list.Add(p);
                }
            }

            popups = list.ToArray();
        }

        private void Awake()
        {
            EraseNullPopup();
            UIManager uiManager = UIManager.Instance;
            for (int i = 0; i < popups.Length; ++i)
            {
                AbstractTutorialPopup popup = popups[i];
                popup.Initialize(this);

                popup.gameObject.SetActive(false);
                popup.SetUIManager(uiManager);
            }
        }

        private TutorialFlow_Base _flow;
        public TutorialFlow_Base Flow
        {
            get { return _flow; }
        }
        
        private AbstractGuide _guide;
        public AbstractGuide Guide
        {
            get { return _guide; }
        }

        /// <summary>
        /// With no popups nothing is shown and Done stays false, while IsAllPopupsDisabled reports
        /// true.
        /// </summary>
        public void StartChain(TutorialFlow_Base flow, AbstractGuide guide)
        {
            _flow  = flow;
            _guide = guide;
            Done   = false;

            if (popups.Length > 0)
            {
                UIManager.Instance.PushModal(popups[0]);
                popups[0].gameObject.SetActive(true);
                CurrentPopup = popups[0];
            }
            else
            {
                
            }
        }

        /// <summary>
        /// The next popup is found before the current one is hidden. After the last popup, Done
        /// becomes true and CurrentPopup still refers to that last, now hidden, popup.
        /// </summary>
        public void ForceMoveNextPopup()
        {
            if (CurrentPopup == null)
            {
                return;
            }

            UIManager uiManager = UIManager.Instance;
            
            AbstractTutorialPopup next = GetNextPopup(CurrentPopup);
            CurrentPopup.gameObject.SetActive(false);
            uiManager.PopModal();

            if (next != null)
            {
                next.gameObject.SetActive(true);
                uiManager.PushModal(next);
                CurrentPopup = next;
            }
            else
            {
                Done = true;
            }
        }

        /// <summary>
        /// Forwards to ParentGuide, the field set in the inspector, not to the guide passed to
        /// StartChain.
        /// </summary>
        public void OnMoveNextPopup(AbstractTutorialPopup nextPopup)
        {
            this.ParentGuide.OnMoveNextPopup(nextPopup);
        }

        /// <summary>
        /// True when the chain is empty or no popup is active itself; activeSelf ignores whether a
        /// popup's parents are active.
        /// </summary>
        public bool IsAllPopupsDisabled()
        {
            if (popups.Length == 0)
            {
                return true;
            }
            else
            {
                foreach (var p in popups)
                {
                    if (p.gameObject.activeSelf)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public int Count
        {
            get { return popups.Length; }
        }
        public AbstractTutorialPopup GetPopup(int idx)
        {
            return popups[idx];
        }

        /// <summary>
        /// Returns -1 when the popup is not in the chain.
        /// </summary>
        public int GetIndexOfPopup(AbstractTutorialPopup popup)
        {
            for (int i = 0; i < popups.Length; ++i)
            {
                if (popups[i] == popup)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Compares only with the final entry and reads popups[Length - 1], so it expects at least
        /// one popup.
        /// </summary>
        public bool IsLastPopup(AbstractTutorialPopup popup)
        {
            AbstractTutorialPopup last = popups[popups.Length - 1];
            if (last == popup)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Returns null when the popup is not in the chain or is the last one. For example, with
        /// three popups, the popup at index 1 gives index 2, and the one at index 2 gives null.
        /// </summary>
        public AbstractTutorialPopup GetNextPopup(AbstractTutorialPopup popup)
        {
            int index = -1;
            for (int i = 0; i < popups.Length; ++i)
            {
                if (popups[i] == popup)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return null;
            }

            int nextIndex = index + 1;
            if (nextIndex >= popups.Length)
            {
                return null;
            }

            return GetPopup(nextIndex);
        }

        /// <summary>
        /// Inspector button that refills the array from this object and its children; the default
        /// GetComponentsInChildren overload skips inactive objects.
        /// </summary>
        [Show]
        private void AutoConnect()
        {
            popups = this.gameObject.GetComponentsInChildren<AbstractTutorialPopup>();
        }
    }
}
