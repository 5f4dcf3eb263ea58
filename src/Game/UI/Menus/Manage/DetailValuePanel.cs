/*
 * Shrinks or stretches this object's RectTransform width in proportion to CurrentValue over
 * MaxValue. Setting either property reruns UpdatePanel, and the width measured on the first update
 * becomes the full-bar reference.
 */
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Menus.Manage
{
    public class DetailValuePanel : BaseBehaviour
    {
        [SerializeField]
        RectTransform rectTransform;

        int _maxValue;
        int _currentValue;
        /// <summary>
        /// A value of -1 means the full width has not been captured yet.
        /// </summary>
        float _fullWidth = -1f;

        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; UpdatePanel(); }
        }

        public int CurrentValue
        {
            get { return _currentValue; }
            set { _currentValue = value; UpdatePanel(); }
        }

        void UpdatePanel()
        {
            if (rectTransform == null)
            {
                Debug.LogError("There is no RectTransform on this game object.");
                return;
            }

            // A zero maximum leaves the size unchanged.
            if (_maxValue == 0)
            {
                return;
            }

            // The width is captured only once, so repeated updates scale from the original width
            // instead of compounding. For example, with a full width of 200, CurrentValue 3 and
            // MaxValue 4, the new width is 150.
            if (_fullWidth < 0f) _fullWidth = rectTransform.sizeDelta.x;
            rectTransform.sizeDelta = new Vector2((float)_currentValue / _maxValue * _fullWidth, rectTransform.sizeDelta.y);
        }
    }
}
