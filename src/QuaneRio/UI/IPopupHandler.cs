using System.Collections;

namespace Assets.QuaneRio.UI
{
    /// <summary>
    /// What a ModalPopup does when confirmed; run as a coroutine on the popup.
    /// </summary>
    public interface IPopupHandler
    {
        IEnumerator BeginExecute(ModalPopup popup);
    }
}
