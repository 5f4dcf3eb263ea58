/*
 * Exposes the right trigger of InControl's active device as a combat input device with priority
 * -1, so it is checked before the submit device. It reports itself available only when the active
 * device is not InputDevice.Null.
 */
using InControl;
using UnityEngine;

namespace Assets.Game.UI.Combat
{
    class CombatInputDevice_Trigger : MonoBehaviour,ICombatInputDevice
    {
        public int Priority { get { return -1; } }

        /// <summary>
        /// WasPressed and WasReleased are true only on the frame of the change, matching the down
        /// and up edges Tick expects; IsPressed covers the frames in between.
        /// </summary>
        public bool IsDown()
        {
            var dev = InputManager.ActiveDevice;
            var button = dev.GetControl(InputControlType.RightTrigger);
            return button.WasPressed;
        }
        public bool IsHold()
        {
            var dev = InputManager.ActiveDevice;
            var button = dev.GetControl(InputControlType.RightTrigger);
            return button.IsPressed;
        }
        public bool IsUp()
        {
            var dev = InputManager.ActiveDevice;
            var button = dev.GetControl(InputControlType.RightTrigger);
            return button.WasReleased;
        }

        public bool Available
        {
            get
            {
                var dev = InputManager.ActiveDevice;
                return dev != InputDevice.Null;
            }
        }
    }
}
