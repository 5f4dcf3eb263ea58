/*
 * Switches interactability; InteractableSetter_HoverableButton enables or disables a
 * HoverableButton.
 */
namespace Assets.QuaneRio.UI
{
    public interface IInteractableSetter
    {
        void SetInteractable(bool b);
    }
}
