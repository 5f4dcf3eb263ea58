/*
 * Maps a PopupHandlerType to the handler a modal popup runs as a coroutine, so callers choose a
 * behaviour by enum value. Both handlers wait for the popup's close coroutine before destroying
 * it. The manage handler asks MenuManager to force the manage transition between those two steps,
 * after the close has finished.
 */
using Assets.QuaneRio.UI;
using Assets.Game.Core;
using Assets.Game.Stages;
using Assets.Game.UI.Menus;
using System.Collections;
using UnityEngine;

namespace Assets.Game.UI.Popups
{
    /// <summary>
    /// Only for the purpose of blocking reference in client code.
    /// </summary>
    public class PopupHandlerFactory
    {
        //NOTE - This class maybe abstract class. But I don't want unnecessary complication.
        public static IPopupHandler Create(PopupHandlerType t)
        {
            switch (t)
            {
                case PopupHandlerType.Dummy:
                    return new PopupHandler_Dummy();
                case PopupHandlerType.MainMenu_GotoManage:
                    return new PopupHandler_GotoManageInMainMenu();
                default:
                    // Debug.Assert flags the unexpected value, and the dummy handler is still
                    // returned so the popup can close.
                    Debug.Assert(false, "do not reach");
                    return new PopupHandler_Dummy();
            }
        }

    }

    public class PopupHandler_Dummy : IPopupHandler
    {
        public IEnumerator BeginExecute(ModalPopup popup)
        {
            Debug.LogFormat("No action popup : {0}", Time.time);

            yield return popup.BeginClose();
            popup.DestroySelf();
        }
    }

    public class PopupHandler_GotoManageInMainMenu : IPopupHandler
    {
        public IEnumerator BeginExecute(ModalPopup popup)
        {
            //NOTE - Deferred pop
            yield return popup.BeginClose();

            MenuManager mgr = MenuManager.Instance;
            mgr.ForceTransitManage();

            popup.DestroySelf();
        }
    }
}
