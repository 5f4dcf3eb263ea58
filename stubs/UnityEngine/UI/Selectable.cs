// Stand-in for the Unity engine (UnityEngine.UI): the selectable widgets - Selectable, Navigation, Button, Slider. Nothing is
// pointed at by a device; Button.onClick is a working UnityEvent, Slider keeps its value within its range.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [System.Serializable]
    public struct Navigation
    {
        public enum Mode { None = 0, Automatic = 3 }

        [SerializeField] private Mode m_Mode;
        public Mode mode { get => m_Mode; set => m_Mode = value; }

        public static Navigation defaultNavigation => new Navigation { m_Mode = Mode.Automatic };
    }

    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public Navigation navigation { get; set; } = Navigation.defaultNavigation;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue, m_MaxValue = 1f, m_Value;

        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }
}
