/*
 * Declares creation of a modal popup from a message, button text and a handler type, or of a popup
 * that shows several messages.
 */
using Assets.QuaneRio.UI;
using UnityEngine;

namespace Assets.Game.UI.Popups
{
    public interface IPopupFactory
    {
        ModalPopup SpawnModalPopup(string msg, string button, PopupHandlerType t);
        ModalMessagePopup SpawnModalMessagePopup(string[] messages);
    }
}
