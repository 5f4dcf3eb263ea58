/*
 * Shows a current and total resource count as text and recolors it by state. SetResourceStatus
 * turns all three texts red when both counts are zero, then restores white and the current-text
 * color on the first non-empty call after that. While enabled, the component listens to the system
 * event dispatcher and switches the current-text color between the normal and boost colors when
 * the food skill turns on or off. Numbers are shown from a lazily built table of cached strings
 * rather than formatted on each update.
 */
using Assets.Game.Main;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Combat
{
    public class ResourceStatusText : AbstractResourveView
    {
        [SerializeField] private TMP_Text curText = null;
        [SerializeField] private TMP_Text totalText = null;
        [SerializeField] private TMP_Text slashText = null;
        /// <summary>
        /// Cache of formatted numbers, built on first use of NumStrs; each entry i holds the text
        /// for the number i.
        /// </summary>
        private string[] _num_strs = null;

        [SerializeField] private Color normalTextColor;
        [SerializeField] private Color boostTextColor;
        [SerializeField] private Color curTextColor;

        /// <summary>
        /// True while the texts are red or still unset, so the next non-empty update resets their
        /// colors once; it starts true so the first such update sets them.
        /// </summary>
        private bool needToChangeColorBack = true;

        private string[] NumStrs
        {
            get
            {
                if (_num_strs == null)
                {
                    // The table covers 0 through 499, and both counts are used directly as indexes
                    // into it.
                    _num_strs = new string[500];
                    for (int i = 0; i < _num_strs.Length; ++i)
                    {
                        _num_strs[i] = i.ToString("N0");
                    }
                }
                return _num_strs;
            }
        }

        protected override void ConnectComponents()
        {
        }

        public override void SetResourceStatus(float curr, int available, int total)
        {
            // Only the case where both curr and total are zero turns the texts red; the available
            // count is not read here.
            if (curr == 0 && total == 0)
            {
                needToChangeColorBack = true;
                curText.color = Color.red;
                totalText.color = Color.red;
                slashText.color = Color.red;
            }
            else if (needToChangeColorBack)
            {
                needToChangeColorBack = false;
                totalText.color = Color.white;
                slashText.color = Color.white;
                curText.color = curTextColor;
            }

            // The float is truncated toward zero by the cast, so 3.7 is shown as "3".
            curText.text = NumStrs[(int)curr];
            totalText.text = NumStrs[total];
        }

        private void OnSystemEvent(SystemEvent evt)
        {
            switch (evt.evt)
            {
                case SystemEventType.Combat_Skill_Food_Activated:
                    // Storing the boost color in curTextColor as well as applying it lets a later
                    // reset from the red state keep the boost color.
                    curTextColor = boostTextColor;
                    curText.color = curTextColor;
                    break;
                case SystemEventType.Combat_Skill_Food_Deactivated:
                    curTextColor = normalTextColor;
                    curText.color = curTextColor;
                    break;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Seeds the current-text color with the normal color before any update or skill event.
            curTextColor = normalTextColor;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // If no dispatcher exists when the component is enabled, no subscription is made and
            // skill events are not seen.
            if (SystemEventDispatcher.Instance != null)
            {
                SystemEventDispatcher.Instance.OnSystemEvent += OnSystemEvent;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (SystemEventDispatcher.Instance != null)
            {
                SystemEventDispatcher.Instance.OnSystemEvent -= OnSystemEvent;
            }
        }
    }
}
