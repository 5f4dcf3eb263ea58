using Assets.QuaneRio.UI.Buttons;
using UnityEngine;

namespace Assets.QuaneRio.UI
{
    /// <summary>
    /// Controls interactability by enabling the object's HoverableButton; a disabled button
    /// neither hovers nor clicks. Objects without one are left alone.
    /// </summary>
    class InteractableSetter_HoverableButton : IInteractableSetter
    {
        private HoverableButton button;

        public InteractableSetter_HoverableButton(GameObject obj)
        {
            this.button = obj.GetComponent<HoverableButton>();
        }

        public void SetInteractable(bool b)
        {
            if (button != null)
            {
                button.enabled = b;
            }
        }
    }
}
