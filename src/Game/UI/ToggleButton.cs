/*
 * Flips a boolean on each click of the Button on the same object, shows obj_active when it is true
 * and obj_deactive when it is false, and raises OnToggle with the previous and new values. Awake
 * wires the click to Toggle.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.UI
{
    class ToggleButton : BaseBehaviour
    {
        public delegate void ToggleEvent(bool prev, bool next);
        public event ToggleEvent OnToggle;
        public GameObject obj_active;
        public GameObject obj_deactive;

        /// <summary>
        /// Only the initial value; the two objects are not updated until ActiveFlag is assigned,
        /// and Awake never assigns it.
        /// </summary>
        [SerializeField]
        private bool _activeFlag = true;

        void Awake ()
        {
            Debug.Assert (obj_active != null);
            Debug.Assert (obj_deactive != null);
            var button = GetComponent<Button> ();
            button.onClick.AddListener (Toggle);
        }

        [Vexe.Runtime.Types.ShowAttribute]
        public void Toggle ()
        {
            ActiveFlag = !ActiveFlag;
        }

        /// <summary>
        /// The setter always applies the objects and raises OnToggle, even when the new value
        /// equals the old one.
        /// </summary>
        public bool ActiveFlag
        {
            get { return _activeFlag; }
            set {
                bool prev = _activeFlag;
                bool next = value;
                _activeFlag = value;
                obj_active.SetActive(value);
                obj_deactive.SetActive (!value);
                if (OnToggle != null) {
                    OnToggle (prev, next);
                }
            }
        }

        [Vexe.Runtime.Types.ShowAttribute]
        void SetAsActive ()
        {
            ActiveFlag = true;
        }

        [Vexe.Runtime.Types.ShowAttribute]
        void SetAsDeactive ()
        {
            ActiveFlag = false;
        }

        [Vexe.Runtime.Types.ShowAttribute]
        void ShowAllImage()
        {
            obj_active.SetActive (true);
            obj_deactive.SetActive (true);
        }
    }
}
