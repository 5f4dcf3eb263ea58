/*
 * Exposes the shared submit button as a combat input device that is always available with priority
 * 0, so it is consulted after any device with a lower priority, such as the trigger.
 */
using UnityEngine;

namespace Assets.Game.UI.Combat
{
    class CombatInputDevice_Submit : MonoBehaviour,ICombatInputDevice
    {
        public bool Available { get { return true; } }
        public int Priority { get { return 0; } }

        public bool IsDown()
        {
            var inst = QuaneRio.UI.Devices.DeviceSubmitButton.Instance;
            return inst.IsDown();
        }
        public bool IsHold()
        {
            var inst = QuaneRio.UI.Devices.DeviceSubmitButton.Instance;
            return inst.IsHold();
        }
        public bool IsUp()
        {
            var inst = QuaneRio.UI.Devices.DeviceSubmitButton.Instance;
            return inst.IsUp();
        }
    }
}
