using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio.UI;
using UnityEngine;

namespace Assets.Game.UI.Menus
{
    /// <summary>
    /// Base of the main menu's states (title, root, manage). MenuManager enters and leaves them
    /// through BeginEnter and BeginExit. Objects a view shows itself are registered as manual
    /// active objects, so the view can hide them all again when it leaves.
    /// </summary>
    public abstract class AbstractMenuView : AbstractModalessPanel
    {
        private MenuManager menuMgr;

        private readonly List<Transform> manualActiveObjects = new List<Transform>();

        protected MenuManager MenuMgr
        {
            get { return menuMgr; }
        }

        public virtual void Initialize(UIManager uimgr, MenuManager mgr)
        {
            SetUIManager(uimgr);
            menuMgr = mgr;
        }

        public abstract IEnumerator BeginEnter(MenuManager mgr);

        public abstract IEnumerator BeginExit(MenuManager mgr);

        /// <summary>
        /// Activates the object and remembers it for DisableManualActiveObjects.
        /// </summary>
        protected void RegisterActiveObject(Transform tr)
        {
            tr.gameObject.SetActive(true);

            if (!manualActiveObjects.Contains(tr))
            {
                manualActiveObjects.Add(tr);
            }
        }

        /// <summary>
        /// Deactivates every registered object and forgets them.
        /// </summary>
        protected void DisableManualActiveObjects()
        {
            foreach (var tr in manualActiveObjects)
            {
                if (tr != null)
                {
                    tr.gameObject.SetActive(false);
                }
            }

            ClearManualActiveObjectList();
        }

        /// <summary>
        /// Forgets the registered objects without touching them, so they stay as they are.
        /// </summary>
        protected void ClearManualActiveObjectList()
        {
            manualActiveObjects.Clear();
        }
    }
}
