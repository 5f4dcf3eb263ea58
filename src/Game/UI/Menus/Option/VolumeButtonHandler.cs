/*
 * Forwards each change of a BGM or sound-effect toggle button to OptionMenuView as a Toggle event
 * carrying the new state; the previous state is ignored. Awake asserts that both references are
 * set, and Start subscribes to the button.
 */
using Assets.Game.Sounds;
using UnityEngine;

namespace Assets.Game.UI.Menus.Option
{
    class VolumeButtonHandler : MonoBehaviour
    {
        [SerializeField]
        OptionMenuView view;
        [SerializeField]
        ToggleButton toggleButton;
        [SerializeField]
        VolumeMode mode = VolumeMode.BGM;

        private void Awake()
        {
            Debug.Assert(view != null);
            Debug.Assert(toggleButton != null);
        }

        private void Start()
        {
            toggleButton.OnToggle += OnToggle;
        }

        void OnToggle(bool prev, bool next)
        {
            var evt = new VolumeEvent
            {
                evt = VolumeEventType.Toggle,
                mode = mode,
                enable = next
            };

            view.DispatchVolumeEvent(evt);
        }
    }
}
